namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Input/output architecture of an ADAU based module. The first seven values index
    /// AdauBasedArchitecture.InputsOutputs, so ADAU_ARC_i_o has i inputs and o outputs; the values
    /// after them name the other architectures of the models.
    /// </summary>
    public enum AdauBasedConfig
    {
        ADAU_ARC_1_1 = 0,
        ADAU_ARC_1_2 = 1,
        ADAU_ARC_1_3 = 2,
        ADAU_ARC_1_4 = 3,
        ADAU_ARC_2_2 = 4,
        ADAU_ARC_2_3 = 5,
        ADAU_ARC_2_4 = 6,
        _1In_2Out = ADAU_ARC_1_2,
        _2In_2Out_Inverse = 7,
        FourInputsFourOutputs,
        _4In_8Out,
        _8IN8OUT_8CH,
        Amplifier,
        BridgedAmplifier,
        LiteComplete1Way,
        IpalSeries,
        FIR,
        DSP_5_NONE,
        NoSetting,
        None,
        Undefined,
        Default,
    }
}
