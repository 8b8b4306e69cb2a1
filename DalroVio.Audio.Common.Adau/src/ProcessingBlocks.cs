namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Blocks of the UI parameters area. UiParameters.GetUiAreaOffset places the blocks below
    /// 0x4000 inside an input or output channel record (chosen by "Input" in the name) and the
    /// blocks above 0x4000 in the GPIO area after all channel records.
    /// </summary>
    public enum ProcessingBlocks
    {
        InputGain = 0x0001,
        InputDelay,
        InputMute,
        InputPhaseReverse,
        InputEqualizer,

        OutputGain = 0x0101,
        OutputDelay,
        OutputMute,
        OutputPhaseReverse,
        OutputEqualizer,

        RmsLimiter = 0x0201,
        FdLimiter,
        FdLimiterEqualizer,
        PeakLimiter,
        DampingControl,

        MonoMix = 0x0301,

        MuteLed = 0x4001,
        PtInputVoltageThreshold,
        PtOutputVoltageThreshold,
        PtOutputCurrentThreshold,
        PtToneGeneratorThreshold,
        InputRouting,

        // Availability-table blocks (AdauBasedModule.DefinitionTable2AvailabilityTable), in the order it
        // adds them (values not given by the sources).
        RMS,
        FS,
        FSHPF,
        Peak,
        Output_EQ,
        PostInfo,
        Output_Mute,
        AdvancedDamping,
        Output_Delay,
        InputEQ_DSP3,
        PresetInfo,
        InputMute_DSP3,
        InputDelay_DSP2,
        InDSPStereoMixer_DSPCB,

        // Names DalroVio.Audio.Models.Adau's components give to the UI-area blocks above.
        OutAttenuation = OutputGain,
        OutEqDelay = OutputDelay,
        OutMute = OutputMute,
        OutPhaseReverse = OutputPhaseReverse,
        OutputEQ_Filters = OutputEqualizer,
        XOver = OutputEqualizer,
        Damping = DampingControl,
        UI = MuteLed,
        GpioInputVoltageThreshold = PtInputVoltageThreshold,
        GpioOutputVoltageThreshold = PtOutputVoltageThreshold,
        GpioLoadThreshold = PtOutputCurrentThreshold,
        GpioToneGenerator = PtToneGeneratorThreshold,
    }
}
