namespace DalroVio.Audio.Models.Flexa.Enums
{
    /// <summary>
    /// PreRmsLimiter is the default because it is the zero value.
    /// </summary>
    public enum DynamicEqFilterInsertPoint
    {
        PreRmsLimiter,
        PostRmsLimiter,
        PostPeakLimiter,

        // The names DalroVio.Audio.Models.Flexa.ViewModels's way limiters screen gives the same three points (before the RMS
        // limiter, between the RMS and the peak limiter, after the peak limiter).
        BelowTheOutputLimiter = PreRmsLimiter,
        AboveTheRmsClipLimiter = PostRmsLimiter,
        AboveTheClipLimiter = PostPeakLimiter,
    }
}
