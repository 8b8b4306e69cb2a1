namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Wi-Fi band of the access point.
    /// </summary>
    public enum WifiFrequency
    {
        Ghz2_4,
        Ghz5,

        WifiFrequency2_4GHz = Ghz2_4,
    }
}
