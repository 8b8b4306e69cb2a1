/*
 * Base for declarations whose condition waits before changing state: it stores an activation delay
 * and a deactivation delay. It writes them as a Delays element after the base XML and reads them
 * back from that element. It also seals Build, so a subclass only implements OnBuild, and checks
 * that any definition returned carries a condition of type T.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using DalroVio.Events;

namespace DalroVio.Events.Declarations
{
    #region Class DelayedEventDeclaration

    public abstract class DelayedEventDeclaration<T> : EventDeclarationBase where T : DelayedCondition
    {
        #region Fields

        /// <summary>
        /// Zero when the parameterless constructor was used and no Delays element has been read.
        /// </summary>
        private TimeSpan m_ActivateDelay;
        private TimeSpan m_DeactivateDelay;

        public TimeSpan ActivateDelay => m_ActivateDelay;

        public TimeSpan DeactivateDelay => m_DeactivateDelay;

        #endregion

        #region Constructors

        protected DelayedEventDeclaration() { }

        /// <summary>
        /// Constructs and initializes a new instance of
        /// <see cref="DelayedEventDeclaration&lt;T&gt;"/>.
        /// </summary>
        /// <param name="eventId">The event's identifier.</param>
        /// <param name="eventGroupId">The event's group identifier.</param>
        /// <param name="autoEvaluationMode">Whether the event builder will
        /// evaluate this event synchronously or asynchronously.</param>
        /// <param name="activateDelay">The amount of time the event has to
        /// pass in a valid state before being raised.
        /// </param>
        /// <param name="deactivateDelay">The amount of time the event has to
        /// pass in an invalid state before being cleared.</param>
        /// <exception cref="ArgumentNullException">Thrown when
        /// <paramref name="eventId"/> or <paramref name="eventGroupId"/>
        /// are NULL.</exception>
        protected DelayedEventDeclaration(String eventId,
            String eventGroupId, TimeSpan activateDelay, TimeSpan deactivateDelay,
            AutoEvaluationMode autoEvaluationMode) : base(eventId, eventGroupId, autoEvaluationMode)
        {
            m_ActivateDelay = activateDelay;
            m_DeactivateDelay = deactivateDelay;
        }

        #endregion

        #region Methods

        protected override void OnReadXml(XmlReader reader, ref Object state)
        {
            // The base runs first on every node; state is handed on untouched since this class
            // keeps none of its own.
            base.OnReadXml(reader, ref state);

            if(reader.NodeType == XmlNodeType.Element)
            {
                if (reader.Name.Equals("Delays"))
                {
                    TimeSpan oActivateDelay;
                    // Each attribute is parsed separately into a temporary, so a missing or
                    // malformed value leaves that delay as it was.
                    if (TimeSpan.TryParse(reader["Activate"],
                        out oActivateDelay))
                    {
                        m_ActivateDelay = oActivateDelay;
                    }

                    TimeSpan oDeactivateDelay;
                    if (TimeSpan.TryParse(reader["Deactivate"],
                        out oDeactivateDelay))
                    {
                        m_DeactivateDelay = oDeactivateDelay;
                    }
                }
            }
        }

        protected override void OnWriteXml(XmlWriter writer)
        {
            base.OnWriteXml(writer);

            writer.WriteStartElement("Delays");
                // TimeSpan.ToString uses the constant format, so five seconds gives 00:00:05,
                // which TimeSpan.TryParse reads back unchanged.
                writer.WriteAttributeString("Activate",
                    m_ActivateDelay.ToString());
                writer.WriteAttributeString("Deactivate", 
                    m_DeactivateDelay.ToString());
            writer.WriteEndElement();
        }

        public sealed override EventDefinition Build(out string[] messages)
        {
            EventDefinition definition = OnBuild(out messages);
            // A null definition means the build failed and is returned as is with its messages; a
            // definition with any other condition type throws InvalidOperationException.
            if (definition != null && !(definition.Condition is T))
            {
                throw new InvalidOperationException(
                    "The build operation must return a definition, whose condition type is " +
                    typeof(T));
            }

            return definition;
        }

        protected abstract EventDefinition OnBuild(out String[] messages);

        #endregion
    }

    #endregion
}
