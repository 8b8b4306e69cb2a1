namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// The DSP kinds an Adau module runs, as the int the entity (AdauBased.AdauDspType) and the DSP commands
    /// (BaseSetDspDelayParameters, BaseSetDspLimiterParameters) carry: 0 the standard DSP, 1 the high DSP of
    /// the families that have one (values as AdauBased.AdauDspType gives them).
    /// </summary>
    public static class AdauDspType
    {
        public const int StandardDSP = 0;
        public const int HighDSP = 1;
    }
}
