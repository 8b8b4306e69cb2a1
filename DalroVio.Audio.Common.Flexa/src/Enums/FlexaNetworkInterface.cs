namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Network interfaces the device reports in its network status.
    /// </summary>
    public enum FlexaNetworkInterface
    {
        Undefined,
        Eth0,
        Dante0,
        Dante1,
        Wifi,
        DANTE0 = Dante0,
        DANTE1 = Dante1,
    }
}
