namespace ValdeMex.Services.BusinessLogic
{
    /// <summary>
    /// Werte des Registers 229: 1 bedeutet Zentralbetrieb.
    /// </summary>
    public enum BoxenStatusConstants
    {
        LuftstufeAktiv = 0,
        Zentralbetrieb = 1
    }

    /// <summary>
    /// Suchmodus der Adresssuche (Register 951).
    /// </summary>
    public enum SensorteachMode_e
    {
        SENSORTEACH_MODE_IDLE = 0,
        SENSORTEACH_MODE_AKTIV_NONE_TEACHED,
        SENSORTEACH_MODE_AKTIV_TEACHED,
        SENSORTEACH_MODE_AKTIV_TEACHED_WAITFORCONFIG
    }

    /// <summary>
    /// Messwertart eines EnOcean-Geräts, je ein Halbbyte des Registers 995.
    /// </summary>
    public enum EnOceanDeviceMeasurementType_e
    {
        ENOCEAN_MEAS_NONE = 0,
        ENOCEAN_MEAS_TASTER,
        ENOCEAN_MEAS_TEMPERATUR,
        ENOCEAN_MEAS_FEUCHTE,
        ENOCEAN_MEAS_CO2,
        ENOCEAN_MEAS_VOC,
        ENOCEAN_MEAS_VOCID
    }

    /// <summary>
    /// Status eines EnOcean-Geräts (Register 992).
    /// </summary>
    public enum EnOceanDeviceState_e
    {
        ENOCEAN_DEVSTATE_NO_TIMEOUT = 0,
        ENOCEAN_DEVSTATE_OK,
        ENOCEAN_DEVSTATE_INACTIVE
    }
}
