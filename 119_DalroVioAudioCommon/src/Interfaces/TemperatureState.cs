namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Temperature levels ordered from lowest to alarm.
    /// </summary>
    public enum TemperatureState
    {
        Low,
        Med,
        High,
        Alarm
    }
}
