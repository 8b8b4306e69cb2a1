namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// State of the mains input.
    /// </summary>
    public enum MainsStatus
    {
        MainsOk,
        MainsWarn,
        MainsErrorUv,
        MainsErrorOv,
        MainsErrorFuse,
        MainsErrorFault,
        MainsErrorMissing,
        Normal,
        Warning,
        UnderVoltage,
        InputVoltageTooLow,
        OverVoltage,
        InputVoltageTooHigh,
        ShortCircuit,
        HardwareFault,
        Failure,
        Error,
        Missing,
        NotPresent,
        FrequencyOutOfRange,
        FrequencyFault,
        InputFreqOutOfRange,
        OutOfRange,
        InvertedPhase,
        Disabled,
    }
}
