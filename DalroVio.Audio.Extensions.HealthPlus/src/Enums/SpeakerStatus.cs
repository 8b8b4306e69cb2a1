namespace DalroVio.Audio.Extensions.HealthPlus.Enums
{
    /// <summary>
    /// Conditions a speaker line can show on the speaker dashboard, in the three legend groups:
    /// headroom, signal and line status.
    /// </summary>
    public enum SpeakerStatus
    {
        PositiveHeadroom,
        Limiting,
        HeavyLimit,
        WithSignal,
        NoSignal,
        Muted,
        WithinLimits,
        Inactive,
        Fault
    }
}
