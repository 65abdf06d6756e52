/*
 * Drives a search mode on the device and shows its progress. ReadFromDevice reads the mode from
 * parameter 951 plus the search address, start address and active count. It derives
 * IsSearchmodeActive from the mode, and every setter raises the notifications the view binds to.
 * WriteToDevice carries out the command named in ParameterCommand: it toggles or saves through
 * parameter 950 and submits a start address through 952. The IDataErrorInfo indexer checks
 * InputValue against 1 to 255, switches IsOkButtonEnabled and, when valid, stores the number in
 * RawValue.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Services.BusinessLogic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterTorbeTorAutoSuche : ParameterMultiState, IDataErrorInfo
    {
        /// <summary>
        /// Starts as true, so OK is enabled before any input has been checked. GetProperty reports
        /// this field.
        /// </summary>
        private bool _isOkButtonEnabled = true;

        /// <summary>
        /// Der Iconpath wird als Anzeige für NaviMenuElement benötigt und soll in der Virtuellen
        /// Parameterklasse für jeden neuen anzuzeigenden Parameter gesetzt werden müssen.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// Name des Virtuellen Parameters
        /// </summary>
        public string VirtualName { get; set; }
        
        public string FallbackValue;
        public string Identifier;

        private bool _isSearchmodeActive;
        /// <summary>
        /// ReadFromDevice sets this from SearchState. SwitchSearchMode reads it to decide which
        /// mode value to write. Notifications fire only when the value changes.
        /// </summary>
        public bool IsSearchmodeActive
        {
            get
            {
                return _isSearchmodeActive;
            }
            set
            {
                if (value != _isSearchmodeActive)
                {
                    _isSearchmodeActive = value;
                    OnPropertyChanged("ButtonState");
                    OnPropertyChanged("InfoState");
                    OnPropertyChanged("IsOkButtonVisible");
                }
                else
                {
                    _isSearchmodeActive = value;
                }
                
            }
        }

        private byte _searchState;
        /// <summary>
        /// Set only by ReadFromDevice from parameter 951. It refreshes the status text and the save
        /// button state.
        /// </summary>
        private byte SearchState    //REG_TorbeTorAutoSucheSensorTypSuchmodus
        {
            get
            {
                return _searchState;
            }
            set
            {
                if (_searchState != value)
                {
                    _searchState = value;
                    OnPropertyChanged("SearchState");
                    OnPropertyChanged("SearchStateString");
                    OnPropertyChanged("InfoText");
                    OnPropertyChanged("ButtonSaveEnabled");
                }                
            }
        }

        /// <summary>
        /// All three active modes read as "EIN" and idle as "AUS". Any other byte counts as an
        /// error.
        /// </summary>
        public string SearchStateString
        {
            get
            {
                switch (SearchState)
                {
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_IDLE:
                        return "AUS";
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_TEACHED:
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_TEACHED_WAITFORCONFIG:
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_NONE_TEACHED:
                        return "EIN";
                    default:    //bei Fehler muss der Anwender den Suchmodus abbrechen und erneut starten
                        return "Fehler";
                }                
            }
        }
        /// <summary>
        /// Same mapping as SearchStateString, but in mixed case.
        /// </summary>
        public string VirtualValue  //REG_TorbeTorAutoSucheSensorTypSuchmodus
        {
            get 
            {
                switch (SearchState)
                {
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_IDLE:
                        return "Aus";
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_TEACHED:
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_TEACHED_WAITFORCONFIG:
                    case (byte)SensorteachMode_e.SENSORTEACH_MODE_AKTIV_NONE_TEACHED:
                        return "Ein";
                    default:    //bei Fehler muss der Anwender den Suchmodus abbrechen und erneut starten
                        return "Fehler";
                }
            }
        }

        /// <summary>
        /// Saving is allowed only while the search is idle.
        /// </summary>
        public bool ButtonSaveEnabled
        {
            get
            {
                if(SearchState == (byte)SensorteachMode_e.SENSORTEACH_MODE_IDLE)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The button offers the opposite of the current state, so an active search shows
        /// "deaktivieren".
        /// </summary>
        public string ButtonState
        {
            get
            {
                if(IsSearchmodeActive)
                {
                    return "deaktivieren";
                }
                return "aktivieren";
            }
        }

        /// <summary>
        /// Shown as a plain decimal number.
        /// </summary>
        public string SearchAddrString      //REG_TorbeTorAutoSucheSuchadresse
        {
            get
            {
                return SearchAddr.ToString();
            }
        }
        private UInt16 _searchAddr;
        private UInt16 SearchAddr   //REG_TorbeTorAutoSucheSuchadresse
        {
            get
            {
                return _searchAddr;
            }
            set
            {
                if (_searchAddr != value)
                {
                    _searchAddr = value;
                    OnPropertyChanged("SearchAddr");
                    OnPropertyChanged("SearchAddrString");
                }
            }
        }

        /// <summary>
        /// Shown as a plain decimal number. SubmitStartAddr updates it before writing.
        /// </summary>
        public string StartAddrString       //REG_TorbeTorAutoSucheStartAdresse
        {
            get
            {
                return StartAddr.ToString();
            }
        }
        private UInt16 _startAddr;
        private UInt16 StartAddr
        {
            get
            {
                return _startAddr;
            }
            set
            {
                if (_startAddr != value)
                {
                    _startAddr = value;
                    OnPropertyChanged("StartAddr");
                    OnPropertyChanged("StartAddrString");
                }
            }
        }

        /// <summary>
        /// Read from parameter 954 and shown in decimal.
        /// </summary>
        public string ActTorbeTorCountString       //REG_TorbeTorAutoSucheAnzAktTorbeTor
        {
            get
            {
                return ActTorbeTorCount.ToString();
            }
        }
        private UInt16 _actTorbeTorCount;
        private UInt16 ActTorbeTorCount
        {
            get
            {
                return _actTorbeTorCount;
            }
            set
            {
                if (_actTorbeTorCount != value)
                {
                    _actTorbeTorCount = value;
                    OnPropertyChanged("ActTorbeTorCount");
                    OnPropertyChanged("ActTorbeTorCountString");
                }
            }
        }

        public ParameterValueState SelectedSensorValue { get; set; }

        public List<ParameterValueState> SensorTypesListed { get; set; }

        private byte _sensorName;
        public byte SensorName
        {
            get
            {
                return _sensorName;
            }
            set
            {
                if(_sensorName != value)
                {
                    _sensorName = value;
                    OnPropertyChanged("SensorName");
                    OnPropertyChanged("SensorNameString");
                }
            }
        }

        /// <summary>
        /// Same lookup as in the EnOcean editor: an unparsable key counts as 0, no match gives "-",
        /// and SensorTypesListed must not be null.
        /// </summary>
        public string SensorNameString
        {
            get
            {
                foreach (var state in SensorTypesListed)
                {
                    int currentkey = 0;
                    int.TryParse(state.Key, out currentkey);

                    if (SensorName == currentkey)
                        return state.Value;
                }
                return "-";
            }
        }

        /// <summary>
        /// Same rule as ButtonSaveEnabled: true only while the search is idle.
        /// </summary>
        public bool IsTeachInOkVisible()
        {
            if(SearchState == (byte)SensorteachMode_e.SENSORTEACH_MODE_IDLE)
            {
                return true;
            }            
            return false;
        }

        
        /// <summary>
        /// Shows "-" when the element is disabled. Otherwise it returns the label whose key equals
        /// RawValue as an integer, where unparsable text on either side counts as 0.
        /// </summary>
        public override string Value
        {
            get 
            {                
                if (!isElementEnabled)
                    return "-";

                int scankey = 0;
                int.TryParse(RawValue, out scankey);

                foreach (var state in ParameterStates)
                {
                    int currentkey = 0;
                    int.TryParse(state.Key, out currentkey);
                    
                    if (scankey == currentkey)
                        return state.Value;
                }
                return "-";
            }
        }

        public string ParameterCommand { get; set; }

        /// <summary>
        /// Changes to state here reach the view only after the next ReadFromDevice, which reads the
        /// mode back.
        /// </summary>
        public override void WriteToDevice(Device dev)
        {
            if (ParameterCommand != null)
            {
                if (dev != null)
                {
                    switch (ParameterCommand)
                    {
                        case "SwitchSearchMode":
                            // Writes "0" to stop an active search and "2" to start one.
                            if(IsSearchmodeActive)
                            {
                                dev.Parameters[950].WriteToDevice("0");
                            }
                            else
                            {
                                dev.Parameters[950].WriteToDevice("2");
                            }
                            break;
                        case "SaveDeviceData":
                            // Mode value "4" is written to trigger the save.
                            dev.Parameters[950].WriteToDevice("4");
                            break;
                        case "SubmitStartAddr":
                            UInt16 addr = 0;
                            // InputValue is parsed again here. Text that does not parse gives 0,
                            // which is then stored and written.
                            UInt16.TryParse(InputValue, out addr);
                            StartAddr = addr;
                            dev.Parameters[952].WriteToDevice(StartAddr);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public string InputValue { get; set; }

        /// <summary>
        /// Only InputValue is checked; every other property name yields null. The check has side
        /// effects: it sets IsOkButtonEnabled, and a valid entry such as "12" also sets RawValue to
        /// "12". Entering "0" or "300" disables OK and returns the matching message.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                // return error message if there is error on else return null or String.Empty
                if (propertyName == "InputValue")
                {
                    UInt16 addr = 0;
                    if(!(UInt16.TryParse(InputValue, out addr)))
                    {
                        IsOkButtonEnabled = false;
                        return "Es wurde eine ungültige Zahl eingegeben";
                    }
                    if(addr < 1) 
                    { 
                        IsOkButtonEnabled = false;
                        return "Minimale Adresse 1 wurde unterschritten";
                    }
                    if(addr > 255) 
                    { 
                        IsOkButtonEnabled = false;
                        return "Maximale Adresse 255 wurde überschritten";
                    }
                    RawValue = addr.ToString();
                    IsOkButtonEnabled = true;
                }                
                return null;
            }
        }
        /// <summary>
        /// Raises a notification only on a real change, so repeated validation of the same result
        /// stays quiet.
        /// </summary>
        public bool IsOkButtonEnabled
        {
            get
            {
                return _isOkButtonEnabled;
            }
            set
            {
                if(_isOkButtonEnabled != value)
                {
                    _isOkButtonEnabled = value;
                    OnPropertyChanged("IsOkButtonEnabled");
                }                
            }
        }

        /// <summary>
        /// There are no object-level errors; only the per-property indexer reports problems.
        /// </summary>
        string IDataErrorInfo.Error  // get error message for whole object
        {
            get { return null; }
        }

        /// <summary>
        /// Answers only "IsLocalOkButtonVisible", with the current OK-enabled flag. Any other name
        /// gives null.
        /// </summary>
        public override object GetProperty(string Property)
        {
            if(Property == "IsLocalOkButtonVisible")
            {
                return _isOkButtonEnabled;
            }
            return null;
        }

        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            // The mode is parsed as decimal. Text that does not parse leaves 0, and that 0 is then
            // compared with the idle mode.
            string mode = crawler.RawValue(951, 0);
            byte m = 0;
            byte.TryParse(mode, out m);
            SearchState = m;
            if (SearchState == (byte)SensorteachMode_e.SENSORTEACH_MODE_IDLE)
            {
                IsSearchmodeActive = false;
            }
            else
            {
                IsSearchmodeActive = true;
            }
                
            // Addresses and count are read at index 0. Their setters refresh the matching string
            // properties.
            SearchAddr = crawler.ReadFromDevice<UInt16>(953, 0);
            StartAddr = crawler.ReadFromDevice<UInt16>(952, 0);
            ActTorbeTorCount = crawler.ReadFromDevice<UInt16>(954, 0);


            if (Application.Current != null)
            {
                try
                {
                    // RawValue receives the raw mode text, so Value looks it up in
                    // ParameterStates. Exceptions here are swallowed.
                    Application.Current.Dispatcher.Invoke(() => this.RawValue = mode);
                }
                catch 
                {
                    //nothing to do
                }
            }
        }
    }
}
