using System;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class ClockUpdateOperation : BaseOperation
    {
        private DateTime m_DateTime;

        /// <summary>
        /// Get or set the board Date and Time
        /// </summary>
        public DateTime DateTime => m_DateTime;

        /// <summary>
        /// The time is fixed at construction and read-only after it.
        /// </summary>
        public ClockUpdateOperation(DateTime dateTime) : base()
        {
            m_DateTime = dateTime;
        }

        /// <summary>
        /// Parsed using the current culture, and throws FormatException when the text is not a
        /// valid date.
        /// </summary>
        public ClockUpdateOperation(string dateTime) : this(DateTime.Parse(dateTime))
        {
        }

    }
}
