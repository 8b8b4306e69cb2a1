/*
 * Common root of event declarations: it holds the event id, group id and evaluation mode. It
 * serializes a declaration as a Declaration element whose attributes carry those three values and
 * whose children subclasses write and read through OnWriteXml and OnReadXml. ReadXml drives the
 * reading loop and calls OnReadXml once per node. A single state object is threaded through every
 * call, so subclasses can track what they have already seen. Build produces the runtime
 * EventDefinition.
 */
using System;
using System.Diagnostics;
using System.Numerics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Extensions;
using DalroVio.Xml.Extensions;

namespace DalroVio.Events.Declarations
{
    #region Class EventDeclarationBase

    public abstract class EventDeclarationBase : IXmlSerializable
    {
        #region Fields

        private AutoEvaluationMode m_AutoEvaluationMode;
        private String m_EventGroupId;
        private String m_EventId;

        public String EventId => m_EventId;

        public String EventGroupId => m_EventGroupId;

        public AutoEvaluationMode AutoEvaluationMode => m_AutoEvaluationMode;

        #endregion

        #region Constructors

        /// <summary>
        /// Empty ids and asynchronous mode are kept unless ReadXml finds values for them.
        /// </summary>
        protected EventDeclarationBase()
            : this(String.Empty, String.Empty, AutoEvaluationMode.Asynchronous) { }

        /// <summary>
        /// Constructs and initializes a new instance of
        /// <see cref="EventDeclarationBase"/>.
        /// </summary>
        /// <param name="eventId">The event's identifier.</param>
        /// <param name="eventGroupId">The event's group identifier.</param>
        /// <param name="autoEvaluationMode">Whether the event builder will
        /// evaluate this event synchronously or asynchronously.</param>
        /// <exception cref="ArgumentNullException">Thrown when
        /// <paramref name="eventId"/> or <paramref name="eventGroupId"/>
        /// are NULL.</exception>
        protected EventDeclarationBase(String eventId,
            String eventGroupId, AutoEvaluationMode autoEvaluationMode)
        {
            if (eventId == null)
            {
                throw new ArgumentNullException("eventId");
            }

            if (eventGroupId == null)
            {
                throw new ArgumentNullException("eventGroupId");
            }

            m_EventId = eventId;
            m_EventGroupId = eventGroupId;
            m_AutoEvaluationMode = autoEvaluationMode;
        }

        #endregion

        #region Methods

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Shared by every OnReadXml call during this read; subclasses store their progress in
            // it by reference.
            Object state = null;
            Boolean bInit = false;

            do
            {
                // Nodes before the Declaration start element are skipped, since bInit stays false
                // until it is found.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("Declaration"))
                    {
                        // Missing id attributes become empty strings, so the fields are never null
                        // after reading.
                        m_EventId = reader["EventId"] ?? String.Empty;
                        m_EventGroupId = reader["EventGroupId"] ?? String.Empty;

                        String strMode = reader["AutoEvaluationMode"];
                        if (!String.IsNullOrEmpty(strMode))
                        {
                            
                            try
                            {
                                // An unknown mode name makes Enum.Parse throw; the exception is
                                // swallowed and the previous mode kept.
                                m_AutoEvaluationMode = (AutoEvaluationMode)
                                    Enum.Parse(typeof(AutoEvaluationMode), strMode);
                            }
                            catch
                            {
                                /* ignore */
                            }
                        }

                        bInit = true;

                        // A self-closing Declaration has no children, so OnReadXml is never called
                        // for it.
                        if (reader.IsEmptyElement)
                        {
                            return;
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Reading stops at the matching end tag, leaving the reader on it.
                    if (reader.Name == "Declaration")
                    {
                        return;
                    }
                }

                if (bInit)
                {
                    // Subclasses also see the Declaration element itself and may advance the
                    // reader; the loop's Read then continues from wherever they left it.
                    OnReadXml(reader, ref state);
                }
            }
            while (reader.Read());
        }

        public void WriteXml(XmlWriter writer)
        {
            // Subclass elements are nested inside Declaration, after its attributes and before its
            // end tag.
            writer.WriteStartElement("Declaration");
            writer.WriteAttributeString("EventId", m_EventId);
            writer.WriteAttributeString("EventGroupId", m_EventGroupId);
            writer.WriteAttributeString("AutoEvaluationMode", m_AutoEvaluationMode.ToString());

            OnWriteXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Calls Build(out) and returns only the definition; the messages are not passed on.
        /// </summary>
        public EventDefinition Build()
        {
            Stopwatch watch = Stopwatch.StartNew();
            String[] messages;
            EventDefinition ret = Build(out messages);
            watch.Stop();
            var cost = watch.ElapsedMilliseconds;
            return ret;
        }

        public abstract EventDefinition Build(out String[] messages);

        protected virtual void OnReadXml(XmlReader reader, ref Object state) { }

        protected virtual void OnWriteXml(XmlWriter writer) { }

        #endregion
    }

    #endregion
}
