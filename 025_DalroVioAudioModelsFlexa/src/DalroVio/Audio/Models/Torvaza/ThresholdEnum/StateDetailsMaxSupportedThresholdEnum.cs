namespace DalroVio.Audio.Models.Flexa.Enums
{
    /// <summary>
    /// Values are explicit, so reordering members leaves their numbers unchanged.
    /// </summary>
    public enum StateDetailsMaxSupportedThresholdEnum
    {
        PeakLimiter = 0,
        RmsLimiter = 1,
        PowerLimiter = 2,
        CurrentLimiter = 3,
        ClipLimiter = 4,
    }
}
