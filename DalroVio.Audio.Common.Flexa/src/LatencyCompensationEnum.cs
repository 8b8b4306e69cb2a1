namespace DalroVio.Audio.Common.Flexa
{
    /// <summary>
    /// How a Flexa device compensates its latency: its own default, or the K-series style
    /// (the "latency K style" option of the general settings). No value is given by the sources.
    /// </summary>
    public enum LatencyCompensationEnum
    {
        Default,
        KStyle,
    }
}
