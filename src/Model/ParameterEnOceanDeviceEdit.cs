/*
 * Presents one taught-in EnOcean device slot for editing. ReadFromDevice pulls the slot's device
 * ID, EEP bytes, sensor name, packed measurement types, two measurement values and status from the
 * crawler at index SubId. Each setter raises a change notification for itself and for its
 * formatted string twin, so bound views refresh. The display value and name are then built from
 * Identifier ("EditEnOceanDev1" to "EditEnOceanDev8" select slots 0 to 7) and assigned to RawValue
 * and Name on the UI dispatcher. WriteToDevice acts only on the command held in ParameterCommand,
 * so callers set that first.
 */
using HERMES.Interface;
using ValdeMex.Generic;
using ValdeMex.Services.BusinessLogic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace ValdeMex.Model
{
    [Serializable]
    public class ParameterEnOceanDeviceEdit : EditableParameterBase
    {
        public string DisplayName { get; set; }
        public string DisplayValue { get; set; }
        public string Identifier { get; set; }
        public string FallbackValue { get; set; }

        /// <summary>
        /// Mirrors RawValue, which ReadFromDevice fills with the "Typ:" text from
        /// CreateValueString.
        /// </summary>
        public string VirtualValue
        {
            get
            {
                return RawValue;
            }
        }
        /// <summary>
        /// Returns FallbackValue, not the "Geräte-ID" name that ReadFromDevice assigns to Name.
        /// </summary>
        public string VirtualName
        {
            get
            {
                return FallbackValue;
            }
        }

        public ParameterValueState SelectedSensorValue { get; set; }

        public List<ParameterValueState> SensorTypesListed { get; set; }

        /// <summary>
        /// Holds the numeric key of the chosen sensor type, as read from parameter 991 for this
        /// slot.
        /// </summary>
        private byte _sensorName;
        /// <summary>
        /// The setter also notifies SensorNameString, because that label is derived from this key.
        /// </summary>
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
        /// Walks SensorTypesListed and returns the label of the first entry whose key parses to
        /// SensorName. A key that is not an integer counts as 0, so it matches SensorName 0. If
        /// nothing matches, the result is "-". SensorTypesListed must be set before this is read,
        /// since foreach over null throws.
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
        /// Formats the ID as eight upper-case hex digits with leading zeros, so 0x1A2B shows as
        /// "00001A2B".
        /// </summary>
        public string DeviceIdString
        {
            get
            {
                return DeviceId.ToString("X8");
            }
        }
        private uint _deviceId;
        /// <summary>
        /// Only ReadFromDevice sets this. The setter raises DeviceIdString so the hex text
        /// refreshes.
        /// </summary>
        private uint DeviceId
        {
            get
            {
                return _deviceId;
            }
            set
            {
                if(_deviceId != value)
                {
                    _deviceId = value;
                    OnPropertyChanged("DeviceId");
                    OnPropertyChanged("DeviceIdString");
                }
            }
        }

        /// <summary>
        /// Each of the three EEP bytes also notifies EEPstring, so a change to any one of them
        /// redraws the combined text.
        /// </summary>
        private byte _eepRORG;
        public byte eepRORG
        {
            get
            {
                return _eepRORG;
            }
            set
            {
                if(_eepRORG != value)
                {
                    _eepRORG = value;
                    OnPropertyChanged("eepRORG");
                    OnPropertyChanged("EEPstring");
                }
            }
        }

        private byte _eepFUNC;
        public byte eepFUNC
        {
            get
            {
                return _eepFUNC;
            }
            set
            {
                if(_eepFUNC != value)
                {
                    _eepFUNC = value;
                    OnPropertyChanged("eepFUNC");
                    OnPropertyChanged("EEPstring");
                }
            }
        }

        private byte _eepTYP;
        public byte eepTYP
        {
            get
            {
                return _eepTYP;
            }
            set
            {
                if(_eepTYP != value)
                {
                    _eepTYP = value;
                    OnPropertyChanged("eepTYP");
                    OnPropertyChanged("EEPstring");
                }
            }
        }

        /// <summary>
        /// Joins the three bytes as two-digit hex separated by four spaces, so A5, 02 and 05 give
        /// "A5    02    05".
        /// </summary>
        public string EEPstring
        {
            get
            {
                return eepRORG.ToString("X2") + "    " +
                        eepFUNC.ToString("X2") + "    " +
                        eepTYP.ToString("X2");
            }
        }

        /// <summary>
        /// Comes from the low nibble of parameter 995 in ReadFromDevice, so it stays within 0 to
        /// 15.
        /// </summary>
        private byte _measurement1Type;
        public byte Measurement1Type
        {
            get
            {
                return _measurement1Type;
            }
            set
            {
                if(_measurement1Type != value)
                {
                    _measurement1Type = value;
                    OnPropertyChanged("Measurement1Type");
                    OnPropertyChanged("Measurement1String");
                }
            }
        }

        /// <summary>
        /// Maps the first measurement type to a German label with its unit. Values without a case
        /// give an empty string. It differs from Measurement2String only in the Taster label, which
        /// names the code here.
        /// </summary>
        public string Measurement1String
        {
            get
            {
                switch (Measurement1Type)
                {
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_NONE:
                        return "Kein Messwert";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_TASTER:
                        return "Taster [T.-code]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_TEMPERATUR:
                        return "Temperatur [°C]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_FEUCHTE:
                        return "Feuchtigkeit [%]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_CO2:
                        return "CO2 [ppm]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_VOC:
                        return "VOC [ppm]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_VOCID:
                        return "VOC ID";
                    default:
                        return "";
                }
            }
        }

        private byte _measurement2Type;
        public byte Measurement2Type
        {
            get
            {
                return _measurement2Type;
            }
            set
            {
                if(_measurement2Type != value)
                {
                    _measurement2Type = value;
                    OnPropertyChanged("Measurement2Type");
                    OnPropertyChanged("Measurement2String");
                }
            }
        }

        /// <summary>
        /// Same mapping for the high nibble, except that Taster shows the duration label.
        /// </summary>
        public string Measurement2String
        {
            get
            {
                switch (Measurement2Type)
                {
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_NONE:
                        return "Kein Messwert";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_TASTER:
                        return "Taster [Dauer]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_TEMPERATUR:
                        return "Temperatur [°C]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_FEUCHTE:
                        return "Feuchtigkeit [%]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_CO2:
                        return "CO2 [ppm]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_VOC:
                        return "VOC [ppm]";
                    case (byte)EnOceanDeviceMeasurementType_e.ENOCEAN_MEAS_VOCID:
                        return "VOC ID";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// The setter notifies Measurement1ValueString along with itself, because the bound text is
        /// formatted from this float.
        /// </summary>
        private float _measurement1Value;
        public float Measurement1Value
        {
            get
            {
                return _measurement1Value;
            }
            set
            {
                if(_measurement1Value != value)
                {
                    _measurement1Value = value;
                    OnPropertyChanged("Measurement1Value");
                    OnPropertyChanged("Measurement1ValueString");
                }
            }
        }

        /// <summary>
        /// Rounds to one decimal place using the current culture, so 21.46 shows as "21.5" where
        /// the separator is a dot.
        /// </summary>
        public string Measurement1ValueString
        {
            get
            {
                return String.Format("{0:0.0}", Measurement1Value);
            }
        }

        private float _measurement2Value;
        public float Measurement2Value
        {
            get
            {
                return _measurement2Value;
            }
            set
            {
                if(_measurement2Value != value)
                {
                    _measurement2Value = value;
                    OnPropertyChanged("Measurement2Value");
                    OnPropertyChanged("Measurement2ValueString");
                }
            }
        }

        /// <summary>
        /// Same one-decimal formatting as Measurement1ValueString.
        /// </summary>
        public string Measurement2ValueString
        {
            get
            {
                return String.Format("{0:0.0}", Measurement2Value);
            }
        }

        /// <summary>
        /// Read from parameter 992. The setter refreshes DeviceStatusString.
        /// </summary>
        private byte _deviceStatus;
        public byte DeviceStatus
        {
            get
            {
                return _deviceStatus;
            }
            set
            {
                if(_deviceStatus != value)
                {
                    _deviceStatus = value;
                    OnPropertyChanged("DeviceStatus");
                    OnPropertyChanged("DeviceStatusString");
                }
            }
        }

        /// <summary>
        /// Only three states have labels; any other byte shows an empty string.
        /// </summary>
        public string DeviceStatusString
        {
            get
            {
                switch(DeviceStatus)
                {
                    case (byte)EnOceanDeviceState_e.ENOCEAN_DEVSTATE_NO_TIMEOUT:
                        return "Gerät ohne Timeout";
                    case (byte)EnOceanDeviceState_e.ENOCEAN_DEVSTATE_OK:
                        return "OK";
                    case (byte)EnOceanDeviceState_e.ENOCEAN_DEVSTATE_INACTIVE:
                        return "inaktiv";
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// Passes RawValue through unchanged, which after a read is the "Typ:" text.
        /// </summary>
        public override string Value
        {
            get
            {
                return RawValue;
            }
        }

        /// <summary>
        /// The property setters in this block run on the calling thread. RawValue and Name are
        /// assigned afterwards through the UI dispatcher.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            DeviceId = crawler.ReadFromDevice<uint>(987, SubId);
            eepRORG = crawler.ReadFromDevice<byte>(988, SubId);
            eepFUNC = crawler.ReadFromDevice<byte>(989, SubId);
            eepTYP = crawler.ReadFromDevice<byte>(990, SubId);
            SensorName = crawler.ReadFromDevice<byte>(991, SubId);
            // Parameter 995 is read as raw text and parsed as hex. Text that does not parse leaves
            // 0, and both types then come out as 0.
            string s_type = crawler.RawValue(995, SubId);
            byte type = 0;
            byte.TryParse(s_type, System.Globalization.NumberStyles.HexNumber, null, out type);
            // Splits the byte into two nibbles: "31" gives 0x31, so Measurement1Type is 1 and
            // Measurement2Type is 3.
            Measurement1Type = (byte)(type & 0x000F);
            Measurement2Type = (byte)((type >> 4) & 0x000F);
            Measurement1Value = crawler.ReadFromDevice<float>(993, SubId);
            Measurement2Value = crawler.ReadFromDevice<float>(994, SubId);
            DeviceStatus = crawler.ReadFromDevice<byte>(992, SubId);

            // Both strings are built from the crawler here, before the UI thread is involved.
            // CreateValueString reads parameter 995 again for the same slot.
            string RawV = CreateValueString(Identifier, crawler);
            string name = CreateNameString(Identifier, crawler);

            // Without a WPF application, RawValue and Name are not updated at all.
            if (Application.Current != null)
            {
                try
                {
                    // Invoke blocks until the assignment runs on the UI thread. Any exception from
                    // either assignment is swallowed, so a failed first call also skips the name.
                    Application.Current.Dispatcher.Invoke(() => this.RawValue = RawV);
                    Application.Current.Dispatcher.Invoke(() => this.Name = name);
                }
                catch
                {
                    //nothing to do
                }
            }
        }

        /// <summary>
        /// Selects which action WriteToDevice performs. It is null or an unrecognised text when no
        /// action should be written.
        /// </summary>
        public string ParameterCommand { get; set; }

        /// <summary>
        /// Does nothing unless both the command and dev are non-null. Unknown commands are ignored.
        /// </summary>
        public override void WriteToDevice(Device dev)
        {
            if (ParameterCommand != null)
            {
                if (dev != null)
                {
                    switch (ParameterCommand)
                    {
                        case "SubmitSensorName":
                            // Writes the key of the chosen sensor type into this slot of parameter
                            // 991, so SelectedSensorValue must be set beforehand.
                            dev.Parameters[991].WriteToDevice(SelectedSensorValue.Key, SubId);
                            break;
                        case "DeleteDevice":
                            // The device takes a one-based slot number here, so SubId 2 writes 3.
                            // The byte cast wraps, so SubId 255 would write 0.
                            byte index = (byte)(SubId+1);
                            dev.Parameters[1007].WriteToDevice(index);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the slot from Identifier. Any other identifier returns FallbackValue.
        /// </summary>
        private string CreateNameString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "EditEnOceanDev1":
                    return CreateActNameStringEnOcean(crawler, 0);
                case "EditEnOceanDev2":
                    return CreateActNameStringEnOcean(crawler, 1);
                case "EditEnOceanDev3":
                    return CreateActNameStringEnOcean(crawler, 2);
                case "EditEnOceanDev4":
                    return CreateActNameStringEnOcean(crawler, 3);
                case "EditEnOceanDev5":
                    return CreateActNameStringEnOcean(crawler, 4);
                case "EditEnOceanDev6":
                    return CreateActNameStringEnOcean(crawler, 5);
                case "EditEnOceanDev7":
                    return CreateActNameStringEnOcean(crawler, 6);
                case "EditEnOceanDev8":
                    return CreateActNameStringEnOcean(crawler, 7);
                default:
                    break;
            }
            return FallbackValue;
        }

        /// <summary>
        /// The SubId argument hides the inherited SubId inside this method, so the slot comes from
        /// CreateNameString's mapping.
        /// </summary>
        private string CreateActNameStringEnOcean(ParameterCrawler crawler, UInt16 SubId)
        {
            // Parameter 980 at index 0 gives the device count. If that is zero or not a number,
            // the slot shows FallbackValue.
            string sCount = crawler.RawValue(980, 0);
            UInt16 count = 0;
            UInt16.TryParse(sCount, out count);
            if (count > 0)
            {
                string sId = crawler.RawValue(987, SubId);
                // Text that is not hex gives 0, so the slot shows FallbackValue.
                UInt32 Id = 0;
                UInt32.TryParse(sId, System.Globalization.NumberStyles.HexNumber, null, out Id);
                if (Id != 0)
                {
                    // Shows the raw text as read, not a reformatted Id, so the display keeps
                    // whatever digits the crawler returned.
                    return String.Format("Geräte-ID: {0}", sId);
                }
            }
            return FallbackValue;
        }
        /// <summary>
        /// Builds "Typ:" followed by the labels of both nibbles of parameter 995 for the slot. With
        /// a count of zero or an unparsable count, the result is just "Typ:".
        /// </summary>
        private string CreateActValueStringEnOcean(ParameterCrawler crawler, UInt16 SubId)
        {
            string sCount = crawler.RawValue(980, 0);
            UInt16 count = 0;
            UInt16.TryParse(sCount, out count);
            string retVal = "Typ:";
            if (count > 0)
            {
                string s_type = crawler.RawValue(995, SubId);
                byte type = 0;
                byte.TryParse(s_type, System.Globalization.NumberStyles.HexNumber, null, out type);
                var m1 = ((uint)type & 0x0F);
                var m2 = (((uint)type >> 4) & 0x0F);
                // A nibble at or beyond ENOCEAN_DEVICE_COUNT is not a known type, and the whole
                // text becomes empty.
                if (m1 >= (uint)EnOceanDeviceType_e.ENOCEAN_DEVICE_COUNT)
                    return "";
                if (m2 >= (uint)EnOceanDeviceType_e.ENOCEAN_DEVICE_COUNT)
                    return "";

                // The first label is appended straight after "Typ:". Unknown or unlisted types add
                // nothing.
                switch ((EnOceanDeviceType_e)m1)
                {
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_CO2:
                        retVal = String.Format("{0}{1}", retVal, "CO2");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_RF:
                        retVal = String.Format("{0}{1}", retVal, "RF");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_VOC:
                        retVal = String.Format("{0}{1}", retVal, "VOC");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TASTER:
                        retVal = String.Format("{0}{1}", retVal, "Taster");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TEMPERATUR:
                        retVal = String.Format("{0}{1}", retVal, "T");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_UNKNOWN0:
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_UNKNOWN6:
                    default:
                        break;
                }
                // The second label is prefixed with four spaces, so CO2 and T give "Typ:CO2    T".
                // If only the second is known, the text is like "Typ:    RF".
                switch ((EnOceanDeviceType_e)m2)
                {
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_CO2:
                        retVal = String.Format("{0}    {1}", retVal, "CO2");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_RF:
                        retVal = String.Format("{0}    {1}", retVal, "RF");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_VOC:
                        retVal = String.Format("{0}    {1}", retVal, "VOC");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TASTER:
                        retVal = String.Format("{0}    {1}", retVal, "Taster");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TEMPERATUR:
                        retVal = String.Format("{0}    {1}", retVal, "T");
                        break;
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_UNKNOWN0:
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_UNKNOWN6:
                    default:
                        break;
                }
            }            
            return retVal;
        }

        /// <summary>
        /// Same slot mapping as CreateNameString, but an unknown identifier gives an empty string.
        /// </summary>
        private string CreateValueString(string Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "EditEnOceanDev1":
                    return CreateActValueStringEnOcean(crawler, 0);
                case "EditEnOceanDev2":
                    return CreateActValueStringEnOcean(crawler, 1);
                case "EditEnOceanDev3":
                    return CreateActValueStringEnOcean(crawler, 2);
                case "EditEnOceanDev4":
                    return CreateActValueStringEnOcean(crawler, 3);
                case "EditEnOceanDev5":
                    return CreateActValueStringEnOcean(crawler, 4);
                case "EditEnOceanDev6":
                    return CreateActValueStringEnOcean(crawler, 5);
                case "EditEnOceanDev7":
                    return CreateActValueStringEnOcean(crawler, 6);
                case "EditEnOceanDev8":
                    return CreateActValueStringEnOcean(crawler, 7);
                default:
                    break;
            }
            return "";
        }
    }
}
