namespace DalroVio.Entities
{
    /// <summary>
    /// Object that sums up its alarms in one worst severity.
    /// </summary>
    public interface IGlobalAlarmable
    {
        AlarmSeverity GlobalAlarm { get; }
    }
}
