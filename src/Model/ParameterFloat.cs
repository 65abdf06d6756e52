/*
 * Edits a floating-point device value through a text field validated with IDataErrorInfo. Value
 * formats RawValue with Format and, as a side effect, refills InputValue with the rounded integer.
 * The IDataErrorInfo indexer checks InputValue against MinValue and MaxValue; when it passes, it
 * copies the number into RawValue and enables the OK button. ParameterVirtualFloat derives its
 * value and name strings from other device data for a few Identifier values during ReadFromDevice.
 */
using System;
using System.ComponentModel;
using HERMES.Interface;
using ValdeMex.Generic;
using System.Windows;

namespace ValdeMex.Model
{

    [Serializable]
    public class ParameterFloat : EditableParameterBase, IDataErrorInfo
    {
        /// <summary>
        /// Starts enabled. The indexer switches it off on any validation failure and back on after
        /// a success.
        /// </summary>
        bool _isOkButtonEnabled = true;

        /// <summary>
        /// Composite format string with one placeholder, used both for the displayed value and for
        /// the minimum and maximum messages.
        /// </summary>
        public string Format { get; set; }

        public override string Value
        {
            get {
                // A disabled element shows nothing and also clears the edit text.
                if (!isElementEnabledStyle)
                {
                    InputValue = "";
                    return "";
                }
                float result = 0;
                int result2 = 0;
                // An unparsable RawValue yields 0. Convert.ToInt32 rounds to the nearest integer,
                // so a RawValue of 21.7 puts "22" into InputValue while the display, formatted
                // with Format, keeps 21.7.
                float.TryParse(RawValue, out result);
                result2 = Convert.ToInt32(result);
                InputValue = result2.ToString();
                return string.Format(Format, result); 
            }
        }

        public string InputValue { get; set; }

        /// <summary>
        /// Validation runs only for InputValue, in this order: parse, minimum, maximum. A pass is
        /// not read-only, because it writes the parsed number into RawValue, so a value becomes
        /// current as soon as it validates. Both limits are inclusive, so MinValue itself passes.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                if (propertyName == "InputValue")
                {
                    float inputValue;

                    if (!float.TryParse(InputValue, out inputValue))
                    {
                        IsOkButtonEnabled = false;
                        return "Es wurde eine ungültige Zahl eingegeben";
                    }

                    if (inputValue < MinValue)
                    {
                        IsOkButtonEnabled = false;
                        return "Minimum von " + string.Format(Format, MinValue) + " unterschritten";
                    }

                    if (inputValue > MaxValue)
                    {
                        IsOkButtonEnabled = false;
                        return "Maximum von " + string.Format(Format, MaxValue) + " überschritten";
                    }

                    RawValue = inputValue.ToString();
                    IsOkButtonEnabled = true;
                }
                return null;
            }
        }

        public bool IsOkButtonEnabled 
        { 
            get
            {
                return _isOkButtonEnabled;
            }
            set
            {
                if (_isOkButtonEnabled != value)
                {
                    _isOkButtonEnabled = value;
                    OnPropertyChanged("IsOkButtonEnabled");
                }
            }
        }

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        /// <summary>
        /// Exposes the OK-button flag under the name "IsLocalOkButtonVisible". Any other name gives
        /// null.
        /// </summary>
        public override object GetProperty(string Property)
        {
            if(Property == "IsLocalOkButtonVisible")
            {
                return _isOkButtonEnabled;
            }
            return null;
        }
    }

    /// <summary>
    /// Float parameter whose RawValue and VirtualName are computed from Identifier rather than read
    /// directly.
    /// </summary>
    [Serializable]
    public class ParameterVirtualFloat : ParameterFloat
    {
        public string VirtualName { get; set; }

        /// <summary>
        /// Name string that CreateNameString returns when Identifier has no case of its own.
        /// </summary>
        public string FallbackValue;

        public string Identifier;

        private string _virtualValue;

        public string VirtualValue
        {
            get
            {
                return _virtualValue;
            }
            set
            {
                if (_virtualValue != value)
                {
                    _virtualValue = value;
                    OnPropertyChanged("VirtualValue");
                }
            }
        }

        /// <summary>
        /// Both strings are computed on the calling thread and assigned through the UI dispatcher;
        /// without an application they are dropped. The base read runs afterwards in every case.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            string val = CreateValueString(Identifier, crawler);
            string name = CreateNameString(Identifier, crawler);
            if (Application.Current != null)
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(() => RawValue = val);
                    Application.Current.Dispatcher.Invoke(() => VirtualName = name);
                }
                catch { }
            }
            base.ReadFromDevice(dev, crawler);
        }

        private string CreateNameString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "HomeTemperatur":
                    {
                        float tempOut;
                        float.TryParse(crawler.RawValue(552, 0), out tempOut);  //Parameter"Außenluft-Temperatur"
                        // Converts to 16.16 fixed point, then the switch rounds by the top two
                        // fraction bits to the nearest half. For example, 21.1 (fraction 0x1999)
                        // gives 21.0, 21.3 (0x4CCC) gives 21.5, and 21.8 (0xCCCC) gives 22.0.
                        int temp = (int)(tempOut * 65536);
                        // The mask floors toward minus infinity, so -3.3 gives an integer part of
                        // -4 and a fraction of 0xB333, and the same rounding serves values of zero
                        // and below: -3.3 ends as -3.5 and -3.9 as -4.0.
                        int tempIn= (int)(temp & 0xFFFF0000);
                        int tempOutF = temp & 0xFFFF;
                        
                        switch (tempOutF & 0xC000)
                        {
                            case 0x0000:
                                tempOutF = 0;
                                break;
                            case 0x4000:
                                tempOutF = 0x8000;
                                break;
                            case 0x8000:
                                tempOutF = 0x8000;
                                break;
                            case 0xC000:
                                tempOutF = 0;
                                tempIn+=0x10000;
                                break;
                            default:
                                break;
                        }
                        tempOut = (tempIn + tempOutF) / 65536.0f;
                        return string.Format(Format, tempOut);
                    }
                // Returns the parameter's own Name unchanged.
                case "MzbAdrView":
                    return (Name);
                default:
                    break;
            }
            return FallbackValue;
        }

        /// <summary>
        /// Builds the value text and also stores it in VirtualValue. Identifiers without a case
        /// return an empty string and leave VirtualValue as it was.
        /// </summary>
        private string CreateValueString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "Betriebsstunden":
                    {
                        string Value = crawler.RawValue(ParaId, SubId);
                        int iTemp;
                        // Turns hours into days with one decimal: 60 gives "2.5Tage (60h)", with
                        // the decimal separator of the current culture. A raw value that isn't an
                        // integer shows "-".
                        if (int.TryParse(Value, out iTemp))
                        {
                            float fTemp = iTemp;
                            fTemp /= 24;
                            VirtualValue = string.Format("{0:0.0}Tage ({1}h)", fTemp, iTemp);
                        }
                        else
                        {
                            VirtualValue = "-";
                        }
                        return VirtualValue;
                    }
                case "MzbAdrView":
                    VirtualValue = "";
                    return "";
                default:
                    break;
            }
            return "";
        }

    }
}
