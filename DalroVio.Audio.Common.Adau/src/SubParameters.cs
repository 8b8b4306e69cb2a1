namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Parameters inside a DSP processing block; OffsetTable gives each one's address offset from
    /// the block's base address.
    /// </summary>
    public enum SubParameters
    {
        PreGain,
        PostGain,
        AttackRate,
        HoldSamples,
        ReleaseRate,
        B0,
        B1,
        B2,
        A1,
        A2,
        Gain,
        DelaySamples,
        EnableUp,
        EnableDown,
        Mute,
        Routing,
        Gpio,
        Low,
        High,
        Frequency,
        Enable,
        DampingFactor,
    }
}
