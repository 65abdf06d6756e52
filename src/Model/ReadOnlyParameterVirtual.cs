/*
 * Builds a display value and a label from live device data, chosen by Identifier. ActSensor1 to
 * ActSensor4 read sensor slots with sub ids 0 to 3, and ActEnOceanDev1 to ActEnOceanDev8 read
 * EnOcean slots with sub ids 0 to 7. ReadFromDevice computes both strings through the crawler and
 * assigns them to RawValue and Name on the UI dispatcher, and Value just returns RawValue. When a
 * slot is empty or not recognised, the label falls back to FallbackValue. The value then becomes
 * an empty string, except that an EnOcean count of 0 still gives "Typ:".
 */
using System;
using System.Xml.Serialization;
using HERMES.Interface;
using ValdeMex.Generic;
using System.Windows;

namespace ValdeMex.Model
{
    [Serializable]
    public class ReadOnlyParameterVirtual : ReadOnlyParameterBase
    {

        #region Properties
        /// <summary>
        /// Used for Name whenever no slot-specific label can be built, including for an unknown
        /// Identifier.
        /// </summary>
        public string FallbackValue;
        /// <summary>
        /// Must match one of the case labels exactly, case included; otherwise Name gets
        /// FallbackValue and RawValue gets an empty string.
        /// </summary>
        public string Identifier;

        public override string Value
        {
            get
            {
                return RawValue;
            }
        }

        #endregion

        #region Functions
        /// <summary>
        /// The Device argument is not used, and both strings are built on the calling thread before
        /// anything is dispatched. The two Invoke calls run in order, so RawValue changes before
        /// Name, and an exception in the first skips the second. With no Application, nothing is
        /// stored.
        /// </summary>
        public override void ReadFromDevice(Device dev, ParameterCrawler crawler)
        {
            String resultValue = CreateValueString(Identifier, crawler);
            String resultName = CreateNameString(Identifier, crawler);
            

            if (Application.Current != null)
            {
                try
                {
                    Application.Current.Dispatcher.Invoke(() => RawValue = resultValue);
                    Application.Current.Dispatcher.Invoke(() => Name = resultName);
                }
                catch
                {

                }
            }

        }

        /// <summary>
        /// The digit in the identifier is one more than the sub id passed on, so ActEnOceanDev3
        /// uses sub id 2. Any other identifier gives FallbackValue.
        /// </summary>
        private string CreateNameString(String Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "ActSensor1":
                    return CreateNameStringSensor(crawler, 0);
                case "ActSensor2":
                    return CreateNameStringSensor(crawler, 1);
                case "ActSensor3":
                    return CreateNameStringSensor(crawler, 2);
                case "ActSensor4":
                    return CreateNameStringSensor(crawler, 3);
                case "ActEnOceanDev1":
                    return CreateActNameStringEnOcean(crawler, 0);
                case "ActEnOceanDev2":
                    return CreateActNameStringEnOcean(crawler, 1);
                case "ActEnOceanDev3":
                    return CreateActNameStringEnOcean(crawler, 2);
                case "ActEnOceanDev4":
                    return CreateActNameStringEnOcean(crawler, 3);
                case "ActEnOceanDev5":
                    return CreateActNameStringEnOcean(crawler, 4);
                case "ActEnOceanDev6":
                    return CreateActNameStringEnOcean(crawler, 5);
                case "ActEnOceanDev7":
                    return CreateActNameStringEnOcean(crawler, 6);
                case "ActEnOceanDev8":
                    return CreateActNameStringEnOcean(crawler, 7);
            }
            return FallbackValue;
        }
        /// <summary>
        /// Uses the same identifier-to-sub-id mapping as CreateNameString, but an unknown
        /// identifier gives an empty string instead of FallbackValue.
        /// </summary>
        private string CreateValueString(String Ident, ParameterCrawler crawler)
        {
            switch (Ident)
            {
                case "ActSensor1":
                    return CreateValueStringSensor(crawler, 0);
                case "ActSensor2":
                    return CreateValueStringSensor(crawler, 1);
                case "ActSensor3":
                    return CreateValueStringSensor(crawler, 2);
                case "ActSensor4":
                    return CreateValueStringSensor(crawler, 3);
                case "ActEnOceanDev1":
                    return CreateActValueStringEnOcean(crawler, 0);
                case "ActEnOceanDev2":
                    return CreateActValueStringEnOcean(crawler, 1);
                case "ActEnOceanDev3":
                    return CreateActValueStringEnOcean(crawler, 2);
                case "ActEnOceanDev4":
                    return CreateActValueStringEnOcean(crawler, 3);
                case "ActEnOceanDev5":
                    return CreateActValueStringEnOcean(crawler, 4);
                case "ActEnOceanDev6":
                    return CreateActValueStringEnOcean(crawler, 5);
                case "ActEnOceanDev7":
                    return CreateActValueStringEnOcean(crawler, 6);
                case "ActEnOceanDev8":
                    return CreateActValueStringEnOcean(crawler, 7);
            }
            return "";
        }

        /// <summary>
        /// Reads the count and type values (250 and 251) at the given sub id. A count of 0 or
        /// unparsable text gives FallbackValue. The CO2, RF and VOC types give fixed labels, while
        /// the digital type and any unlisted type also fall back to FallbackValue.
        /// </summary>
        private string CreateNameStringSensor(ParameterCrawler crawler, UInt16 SubId)
        {
            string TorbeTorSensorCount = crawler.RawValue(250, SubId);
            string TorbeTorSensorTyp = crawler.RawValue(251, SubId);
            UInt16 Sensor_Count = 0;
            UInt16.TryParse(TorbeTorSensorCount, out Sensor_Count);

            if (Sensor_Count > 0)
            {
                UInt16 Sensor_Typ_temp = 0;
                UInt16.TryParse(TorbeTorSensorTyp, out Sensor_Typ_temp);


                switch ((SensorTyp_e)Sensor_Typ_temp)
                {
                    case SensorTyp_e.SENSOR_TYP_CO2:
                        return "CO2-Wert";

                    case SensorTyp_e.SENSOR_TYP_RF:
                        return "rel. Feuchte-Wert";

                    case SensorTyp_e.SENSOR_TYP_VOC:
                        return "VOC-Wert";

                    case SensorTyp_e.SENSOR_TYP_DIGITAL:
                        break;
                }
            }
            return FallbackValue;
        }

        /// <summary>
        /// The count at parameter 980 is always read with sub id 0, so one count gates all eight
        /// EnOcean slots; only the device number at 987 is read per slot.
        /// </summary>
        private string CreateActNameStringEnOcean(ParameterCrawler crawler, UInt16 SubId)
        {
            string EnOceanCount = crawler.RawValue(980, 0);
            UInt16 iEnOceanCount = 0;
            UInt16.TryParse(EnOceanCount, out iEnOceanCount);
            if(iEnOceanCount > 0)
            {
                string EnOceanDeviceNumber = crawler.RawValue(987, SubId);
                // Parses the device number as hex; text that is not valid hex gives 0. A number of
                // 0 means an empty slot.
                UInt32 iEnOceanDeviceNumber = 0;
                UInt32.TryParse(EnOceanDeviceNumber, System.Globalization.NumberStyles.HexNumber, null, out iEnOceanDeviceNumber);
                if(iEnOceanDeviceNumber != 0)
                {
                    // The label repeats the device number text as read, not the parsed value, so
                    // for example "00A1B2" keeps its leading zeros.
                    return  string.Format("Geräte-ID: {0}",EnOceanDeviceNumber);
                }
            }

            return FallbackValue;
        }

        /// <summary>
        /// Applies the same count and type checks as CreateNameStringSensor, plus the room code at
        /// 255, which CreateRoomString turns into a name. Each measured type reads its own
        /// parameter at the same sub id: CO2 at 270, RF at 272 and VOC at 274.
        /// </summary>
        private string CreateValueStringSensor(ParameterCrawler crawler, UInt16 SubId)
        {
            string TorbeTorSensorCount = crawler.RawValue(250, SubId);
            string TorbeTorSensorTyp = crawler.RawValue(251, SubId);
            string Sensor_Benennung = crawler.RawValue(255, SubId);

            UInt16 I_Sensor_Count = 0;
            UInt16.TryParse(TorbeTorSensorCount, out I_Sensor_Count);
            UInt16 Sensor_Benennung_fromUINT = 0;
            UInt16.TryParse(Sensor_Benennung, out Sensor_Benennung_fromUINT);

            if (I_Sensor_Count > 0)
            {
                float f_Value_Sensor = 0;
                UInt16 Sensor_Typ = 0;
                UInt16.TryParse(TorbeTorSensorTyp, out Sensor_Typ);

                switch ((SensorTyp_e)Sensor_Typ)
                {
                    case SensorTyp_e.SENSOR_TYP_CO2:
                        string CO2 = crawler.RawValue(270, SubId);
                        // float.TryParse uses the current culture, and the format "{1:0.}" rounds
                        // to a whole number. For a raw "812" and a room code that maps to "Bad",
                        // the result is "Bad  812ppm"; an unknown room code leaves the text
                        // starting with two spaces.
                        float.TryParse(CO2, out f_Value_Sensor);
                        return string.Format("{0}  {1:0.}ppm", CreateRoomString(Sensor_Benennung_fromUINT), f_Value_Sensor);

                    case SensorTyp_e.SENSOR_TYP_RF:
                        string RF = crawler.RawValue(272, SubId);
                        float.TryParse(RF, out f_Value_Sensor);
                        return string.Format("{0}  {1:0.}%", CreateRoomString(Sensor_Benennung_fromUINT), f_Value_Sensor);

                    case SensorTyp_e.SENSOR_TYP_VOC:
                        string VOC = crawler.RawValue(274, SubId);
                        float.TryParse(VOC, out f_Value_Sensor);
                        return string.Format("{0}  {1:0.}ppm", CreateRoomString(Sensor_Benennung_fromUINT), f_Value_Sensor);

                    // Digital sensors show a fixed text without reading a measurement. A count of
                    // 0 or any unlisted type gives an empty string.
                    case SensorTyp_e.SENSOR_TYP_DIGITAL:
                        return "Digital";
                }
            }
            return "";
        }

        private string CreateActValueStringEnOcean(ParameterCrawler crawler, UInt16 SubId)
        {

            string EnOceanCount = crawler.RawValue(980, 0);
            UInt16 iEnOceanCount = 0;
            UInt16.TryParse(EnOceanCount, out iEnOceanCount);
            
            // Starts as "Typ:", so an EnOcean count of 0 returns just this prefix.
            string outstr = "Typ:";

            if(iEnOceanCount > 0)
            {
                string EnOceanDeviceType = crawler.RawValue(995, SubId);
                // The type byte is parsed as hex; text that is not valid hex gives 0. The low
                // nibble is the first type and the high nibble the second.
                byte bEnOceanDeviceType = 0;
                byte.TryParse(EnOceanDeviceType, System.Globalization.NumberStyles.HexNumber, null, out bEnOceanDeviceType);
                UInt32 unteres_Halbbyte = (UInt32)(bEnOceanDeviceType) & 0xf;
                UInt32 oberes_Halbbyte = ((UInt32)(bEnOceanDeviceType) >> 4) & 0x0f;

                // Both nibbles must be below ENOCEAN_DEVICE_COUNT, otherwise the whole result is
                // an empty string without the prefix.
                if (unteres_Halbbyte >= (UInt32)EnOceanDeviceType_e.ENOCEAN_DEVICE_COUNT)
                    return "";
                if(oberes_Halbbyte >= (UInt32)EnOceanDeviceType_e.ENOCEAN_DEVICE_COUNT)
                    return "";

                // The low nibble is appended directly after "Typ:" and the high nibble after four
                // spaces. Example: type text "31" gives low nibble 1 and high nibble 3, each
                // looked up as an EnOceanDeviceType_e member; a value in range that matches none
                // of the five listed members adds nothing.
                switch ((EnOceanDeviceType_e)unteres_Halbbyte)
                {
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_CO2:
                        outstr = string.Format("{0}{1}", outstr, "CO2");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_RF:
                        outstr = string.Format("{0}{1}", outstr, "RF");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_VOC:
                        outstr = string.Format("{0}{1}", outstr, "VOC");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TASTER:
                        outstr = string.Format("{0}{1}", outstr, "Taster");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TEMPERATUR:
                        outstr = string.Format("{0}{1}", outstr, "T");
                        break;
                }
                switch ((EnOceanDeviceType_e)oberes_Halbbyte)
                {
                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_CO2:
                        outstr = string.Format("{0}    {1}", outstr, "CO2");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_RF:
                        outstr = string.Format("{0}    {1}", outstr, "RF");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_VOC:
                        outstr = string.Format("{0}    {1}", outstr, "VOC");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TASTER:
                        outstr = string.Format("{0}    {1}", outstr, "Taster");
                        break;

                    case EnOceanDeviceType_e.ENOCEAN_DEVICE_TEMPERATUR:
                        outstr = string.Format("{0}    {1}", outstr, "T");
                        break;
                }



            }

            return (outstr);
        }

        /// <summary>
        /// Codes at or above SENSOR_BENENNUNG_COUNT, and codes in range that have no case here,
        /// give an empty string.
        /// </summary>
        private string CreateRoomString(UInt16 val)
        {
            if (val < (int)SensorBenennung_e.SENSOR_BENENNUNG_COUNT)
            {
                switch ((SensorBenennung_e)val)
                {
                    case SensorBenennung_e.SENSOR_1:
                        return "Sensor 1";
                    case SensorBenennung_e.SENSOR_2:
                        return "Sensor 2";
                    case SensorBenennung_e.SENSOR_3:
                        return "Sensor 3";
                    case SensorBenennung_e.SENSOR_4:
                        return "Sensor 4";
                    case SensorBenennung_e.SENSOR_BAD:
                        return "Bad";
                    case SensorBenennung_e.SENSOR_WC:
                        return "WC";
                    case SensorBenennung_e.SENSOR_KINDERZIMMER:
                        return "Kinderzimmer";
                    case SensorBenennung_e.SENSOR_KUECHE:
                        return "Küche";
                    case SensorBenennung_e.SENSOR_SCHLAFZIMMER:
                        return "Schlafzimmer";
                    case SensorBenennung_e.SENSOR_WOHNZIMMER:
                        return "Wohnzimmer";
                    case SensorBenennung_e.SENSOR_ZONE1:
                        return "Zone 1";
                    case SensorBenennung_e.SENSOR_ZONE2:
                        return "Zone 2"; 
                  
                }
            }
            return "";
        }
        #endregion

    }
}
