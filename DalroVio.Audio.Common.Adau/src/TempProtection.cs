namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Temperature protection state of a module: below the thresholds, past the low or high
    /// percentage threshold, or in alarm.
    /// </summary>
    public enum TempProtection : byte
    {
        None,
        TempThresholdReacheLowPercentage,
        TempThresholdReacheHighPercentage,
        Alarm
    }
}
