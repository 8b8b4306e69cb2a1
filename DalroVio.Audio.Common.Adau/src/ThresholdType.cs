namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Which of the two pilot tone detection thresholds a command sets. The alarm threshold is the
    /// low one (the minimum amplitude) and the clipping threshold is the high one (the maximum).
    /// </summary>
    public enum ThresholdType : byte
    {
        Low = 0,
        High = 1,
        AlarmType = Low,
        ClippingType = High,
    }
}
