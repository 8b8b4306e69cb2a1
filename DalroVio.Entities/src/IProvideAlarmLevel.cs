/*
 * Exposes a read-only AlarmSeverity and an AlarmLevelChanged event typed by
 * AlarmLevelChangedDelegate for subscribers to attach to.
 */
namespace DalroVio.Entities;

public interface IProvideAlarmLevel
{
    //------------------------------------------------------------------------------
    #region Events
    event AlarmLevelChangedDelegate AlarmLevelChanged;
    #endregion

    //------------------------------------------------------------------------------
    #region Properties
    AlarmSeverity AlarmLevel { get; }
    #endregion
}
