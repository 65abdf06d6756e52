/*
 * Declares enumerations for device access modes, the steps of a view, sensor names and types, the
 * stages of a factory settings update and EnOcean device kinds.
 */
namespace ValdeMex.Model
{
    public enum DeviceAccessType_e
    {
        DEVICE_ACCESS_NORMAL = 0,
        DEVICE_ACCESS_OVER_HESP_BRIDGE,
        DEVICE_ACCESS_NONE,
        /// <summary>
        /// Equals the number of modes above it (3) only while new modes are added before it.
        /// </summary>
        DEVICE_ACCESS_COUNT
    }

    public enum InbetriebnahmeViewState
    {
        InbetriebnahmeViewState_Auswahl = 0,
        InbetriebnahmeViewState_Projekt,
        InbetriebnahmeViewState_Planer,
        InbetriebnahmeViewState_Installatuer,
        InbetriebnahmeViewState_Kunde,
        InbetriebnahmeViewState_Notizen,
        /// <summary>
        /// Holds 6, one past the last step.
        /// </summary>
        InbetriebnahmeViewState_Count
    };

    internal enum SensorBenennung_e
    {
        SENSOR_1 = 0,
        SENSOR_2,
        SENSOR_3,
        SENSOR_4,

        /// <summary>
        /// Named locations follow the four numbered sensors, so SENSOR_BAD is 4 and
        /// SENSOR_BENENNUNG_COUNT is 12.
        /// </summary>
        SENSOR_BAD,
        SENSOR_WC,
        SENSOR_KUECHE,
        SENSOR_SCHLAFZIMMER,
        SENSOR_KINDERZIMMER,
        SENSOR_WOHNZIMMER,
        SENSOR_ZONE1,
        SENSOR_ZONE2,

        SENSOR_BENENNUNG_COUNT
    };
    
    
    internal enum SensorTyp_e
    {
        SENSOR_TYP_CO2 = 0, 
        SENSOR_TYP_RF,
        SENSOR_TYP_VOC,
        SENSOR_TYP_DIGITAL,

        SENSOR_TYP_COUNT
    };

    public enum FactorySettingsUpdateState
    {
        DEACTIVATED = 0,
        UPLOADING_DATA,
        SAVING_SETTINGS,
        RESTORING_DEFAULT,
        RESTARTING_DEVICE
    };

    internal enum EnOceanDeviceType_e
    {
        /// <summary>
        /// Values 0 and 6 carry no known type, which keeps ENOCEAN_DEVICE_RF at 3 and
        /// ENOCEAN_DEVICE_COUNT at 7.
        /// </summary>
        ENOCEAN_DEVICE_UNKNOWN0 = 0,
        ENOCEAN_DEVICE_TASTER,
        ENOCEAN_DEVICE_TEMPERATUR,

        ENOCEAN_DEVICE_RF,
        ENOCEAN_DEVICE_CO2,
        ENOCEAN_DEVICE_VOC,

        ENOCEAN_DEVICE_UNKNOWN6,
        ENOCEAN_DEVICE_COUNT
    }
}
