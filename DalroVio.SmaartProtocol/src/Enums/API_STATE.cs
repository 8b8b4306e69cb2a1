namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// On/off state of a measurement, a tracking or the generator, as sent by SAPI and DAPI alike;
    /// the API_STATE_* names are the DAPI spelling of the same values.
    /// </summary>
    public enum API_STATE
    {
        Off = 0,
        On = 1,
        API_STATE_OFF = Off,
        API_STATE_ON = On,
    }
}
