namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    /// <summary>
    /// Voltage clip level of a channel; it has a meaning only at impedance level one, otherwise
    /// it is Unknown. The lower setting (Offset15dB) is GlueMode in the models and V70/Volts70 in
    /// the views; the higher one (Offset20dB) is PlusMode.
    /// </summary>
    public enum VoltageClipLevel
    {
        Unknown,
        Offset15dB,
        Offset20dB,
        GlueMode = Offset15dB,
        PlusMode = Offset20dB,
        V70 = Offset15dB,
        Volts70 = Offset15dB,
        _8_3_Volt_Peak = Offset15dB
    }
}
