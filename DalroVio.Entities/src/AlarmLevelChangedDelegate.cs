/*
 * Delegate that reports an alarm provider's source together with its new alarm severity.
 */
namespace DalroVio.Entities
{
  public delegate void AlarmLevelChangedDelegate(IProvideAlarmLevel source, AlarmSeverity alarmLevel);
}
