using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Result of an alarm report: the code, its severity, which item raised it, and a measured
    /// value.
    /// </summary>
    public class AlarmOperation : BaseOperation
    {
        /// <summary>
        /// Gets or sets the Alarm Code.
        /// </summary>
        public AlarmCodeEnum AlarmCode { get; set; }

        /// <summary>
        /// Gets or sets the Alarm Status.
        /// </summary>
        public AlarmSeverity AlarmStatus { get; set; }

        /// <summary>
        /// Gets or sets the Alarmed Index.
        /// </summary>
        public int AlarmedIndex { get; set; }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Leaves every property at its default, so AlarmCode and AlarmStatus hold their enums'
        /// zero members.
        /// </summary>
        public AlarmOperation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmOperation"/> class.
        /// </summary>
        /// <param name="alarmCode"></param>
        /// <param name="alarmStatus"></param>
        /// <param name="alarmedIndex"></param>
        /// <param name="value"></param>
        public AlarmOperation(AlarmCodeEnum alarmCode, AlarmSeverity alarmStatus, int alarmedIndex, double value)
        {
            // All four arguments are stored as given; the index and value are not range-checked.
            AlarmCode = alarmCode;
            AlarmStatus = alarmStatus;
            AlarmedIndex = alarmedIndex;
            Value = value;
        }
    }
}
