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
    }
}
