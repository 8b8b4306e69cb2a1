/*
 * Immutable record of one logged event: ids, timestamp, severity, state, source and project
 * details, plus the values that triggered it. Instances come from the internal _Create factory or
 * from subclasses through the protected constructor. Nothing changes after construction, as every
 * field is readonly.
 */
using System;
using System.Collections.ObjectModel;
using DalroVio.Audio;
using DalroVio.Events.Enums;
using DalroVio.Extensions;

namespace DalroVio.Events.Logging
{
    public class EventLogEntry
    {
        #region Fields

        private readonly object[] m_data;
        private readonly string m_eventGroupId;
        private readonly string m_eventId;
        private readonly Severity m_severity;
        private readonly string m_source;
        private readonly string m_sourceDetails;
        private readonly string m_projectName;
        private readonly EventState m_state;
        private readonly EventType m_eventType;
        private readonly bool m_canBeGrouped;
        private readonly DateTime m_timestamp;
        private readonly string m_projectId;
        private readonly string m_distinguishedId;

        #endregion

        #region Properties

        public string EventId => m_eventId;

        public string EventGroupId => m_eventGroupId;

        public string ProjectName => m_projectName;

        public string ProjectId => m_projectId;

        public DateTime Timestamp => m_timestamp;

        public EventState State => m_state;

        public Severity Severity => m_severity;

        public EventType EventType => m_eventType;

        /// <summary>
        /// Exposes the data through AsReadOnly, so callers get a ReadOnlyCollection and cannot
        /// replace items through this property.
        /// </summary>
        public ReadOnlyCollection<object> Data => m_data.AsReadOnly();

        public string Source => m_source;

        public string SourceDetails => m_sourceDetails;

        public bool CanBeGrouped => m_canBeGrouped;

        public string DistinguishedId => m_distinguishedId;

        #endregion

        #region Constructors

        /// <summary>
        /// eventId, eventGroupId and source must be non-null, or ArgumentNullException is thrown.
        /// The other strings may be null and are stored as given. A null data array becomes an
        /// empty one, so Data is never null.
        /// </summary>
        protected EventLogEntry(string eventId, string eventGroupId,
            DateTime timestamp, Severity severity, EventState state,
            string source, string sourceDetails, EventType eventType,
            bool canBeGrouped, string projectName, string projectId,
            string distinguishedId, params object[] data)
        {
            if (eventId == null)
            {
                throw new ArgumentNullException("eventId");
            }

            if (eventGroupId == null)
            {
                throw new ArgumentNullException("eventGroupId");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (data == null)
            {
                data = new object[0];
            }

            m_eventId = eventId;
            m_eventGroupId = eventGroupId;
            m_timestamp = timestamp;
            m_severity = severity;
            m_state = state;
            m_source = source;
            // Stores the array passed in; because data is a params array, a call listing values
            // inline hands over a new array.
            m_data = data;
            m_sourceDetails = sourceDetails;
            m_eventType = eventType;
            m_canBeGrouped = canBeGrouped;
            m_projectName = projectName;
            m_projectId = projectId;
            m_distinguishedId = distinguishedId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lets EventLog and other code in the assembly create entries while outside code cannot;
        /// it forwards every argument unchanged, so the constructor's null checks still apply.
        /// </summary>
        internal static EventLogEntry _Create(string eventId,
            string eventGroupId, DateTime timestamp, Severity severity,
            EventState state, string source, string sourceDetails,
            EventType eventType, bool canBeGrouped, string projectName,
            string projectId, string distinguishedId, params object[] data)
        {
            return new EventLogEntry(eventId, eventGroupId, timestamp,
                severity, state, source, sourceDetails, eventType,
                canBeGrouped, projectName, projectId, distinguishedId, data);
        }

        #endregion
    }
}
