namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Threshold Set Command
    /// </summary>
    public class SetThreshold : BaseSetCommand<double>
    {
        /// <summary>
        /// Constractor of SetThreshold
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="path">Threshold Path</param>
        public SetThreshold(double value, string path) : base(value, path) 
        {
        }

        /// <summary>
        /// Threshold of an alarm: the severity it raises and the index of the threshold among the
        /// alarm's thresholds.
        /// </summary>
        public SetThreshold(double value, string path, DalroVio.Entities.AlarmSeverity severity, int index) : this(value, path)
        {
            Severity = severity;
            Index = index;
        }

        /// <summary>
        /// The severity the threshold raises (null for a plain threshold).
        /// </summary>
        public DalroVio.Entities.AlarmSeverity? Severity { get; }

        /// <summary>
        /// The index of the threshold among the alarm's thresholds.
        /// </summary>
        public int Index { get; }
    }
}
