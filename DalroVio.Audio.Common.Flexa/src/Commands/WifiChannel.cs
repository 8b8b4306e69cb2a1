namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// HT40 channel mode of the access point: Low puts the second channel below the primary one,
    /// High above it.
    /// </summary>
    public enum WifiChannel
    {
        Low,
        High,
        WifiChannelHT20,

        WifiChannelHT40Minus = Low,
    }
}
