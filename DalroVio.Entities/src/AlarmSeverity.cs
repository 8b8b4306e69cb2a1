namespace DalroVio.Entities
{
    /// <summary>
    /// Severity of an alarm, ordered from harmless to worst (Worst relies on the order).
    /// </summary>
    public enum AlarmSeverity
    {
        Blank,
        None,
        Normal,
        Warning,
        Alarm,
        Error,
        Critical,

        /// <summary>
        /// Name another version gives to <see cref="Normal"/> (a state to notify, no alarm); declared
        /// last so <see cref="Normal"/> keeps its name in text.
        /// </summary>
        Notify = Normal,

        /// <summary>
        /// Name the Flexa alarm reply gives to <see cref="Alarm"/> (the worst of its normal, warning
        /// and danger levels); declared last so <see cref="Alarm"/> keeps its name in text.
        /// </summary>
        Danger = Alarm,
        // Names the Flexa entity's parts give to 'no alarm' (aliases).
        NoAlarm = None,
        NotRaised = None,
        NONE = None,
        Clear = None,
        // The name DalroVio.Audio.Models.PhysicalControls's Verso entity gives to 'no alarm'.
        Ok = None,
        // The name DalroVio.Audio.Extensions.SystemList's system list gives to the default value: no severity known yet.
        Unknown = Blank,
        // The names Armonia.Workspace's source-channel entity gives to the two raised levels of a three-level alarm.
        Minor = Warning,
        Major = Alarm
    }
}
