namespace DalroVio.Audio.Common.Flexa.Configs
{
    /// <summary>
    /// Limits of a hub: how many of its channels a device may feed.
    /// </summary>
    public class HubLimitation
    {
        public int MaxChannels { get; }

        public HubLimitation(int maxChannels)
        {
            MaxChannels = maxChannels;
        }
    }
}
