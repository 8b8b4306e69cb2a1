namespace DalroVio.Network.Loggers
{
    /// <summary>
    /// The Adau commands a protocol handler logs, as the Adau protocol's handler methods name them
    /// (AdauCommandHandlerAttribute). No source gives their numbers: they follow the order in which
    /// the handlers first name them.
    /// </summary>
    public enum AdauLogCommand
    {
        SetPeakLimiterDspParameters,
        SetPtDetectThresholdParameters,
        SetPtDetectToneGeneratorParameters,
        SetOutputGainDspParameters,
        SetOutputEqFilterDspParameters,
        SetInputEqFilterDspParameters,
        SetPtDetectFilterDspParameters,
        SetFDLimiterFilterDspParameters,
        SetOutputDelayDspParameters,
        SetMonoMixDspParameters,
        SetInputGainDspParameters,
        SetInputDelayDspParameters,
        SetFdLimiterDspParameters,
    }
}
