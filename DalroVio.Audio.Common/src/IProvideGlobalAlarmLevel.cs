using DalroVio.Entities;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// A block that reports, beside its own alarm level, the alarm level in the global context
    /// (the non-generic BaseBlockViewModel shows it and relays its "GlobalAlarmLevel" changes).
    /// </summary>
    public interface IProvideGlobalAlarmLevel
    {
        /// <summary>
        /// Gets the alarm level in the global context.
        /// </summary>
        AlarmSeverity GlobalAlarmLevel { get; }
    }
}
