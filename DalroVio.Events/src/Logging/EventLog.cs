/*
 * Keeps event log entries in a thread-safe observable collection that can be capped at MaxCount,
 * dropping the oldest entries from the front whenever adding would exceed the cap. Every insertion
 * path (AddItem, InsertItem, AddItemsRange) calls ensureCount before handing items to the base
 * class, and changing MaxCount trims at once. ReadXml and WriteXml round-trip the entries as Event
 * elements with optional Data children. These hold Datum or Null elements, each Datum tagged with
 * its value's assembly-qualified type name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Events.Enums;
using DalroVio.Extensions;
using DalroVio.Xml.Extensions;
using DalroVio.Xml.Serialization;
using DalroVio.Events.Helper;
using DalroVio.Interfaces;
using DalroVio.Events.Interfaces;

namespace DalroVio.Events.Logging
{
    public class EventLog: ThreadSafeObservableCollection<EventLogEntry>, IXmlSerializable
    {
        #region Fields

        /// <summary>
        /// Any value of zero or below disables the cap; -1 is the starting value, so a new log is
        /// unbounded.
        /// </summary>
        private int m_maxCount;

        #endregion

        #region Constructors

        public EventLog()
        {
            m_maxCount = -1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// If greater than zero, this property truncates the list this
        /// object represents to a maximum number of elements. Note that
        /// when reducing the length of the list, the first elements are
        /// removed. The maximum number of allowed elements is 
        /// <see cref="Int32.MaxValue"/>.
        /// </summary>
        public int MaxCount
        {
            get
            {
                return m_maxCount;
            }
            set
            {
                // The new value is stored under the write lock, then the list is trimmed at once;
                // lowering MaxCount to 4 on a log of 10 entries removes the first 6.
                using(WriteLockToken token = Lock.CreateWriteToken())
                {
                    token.Acquire();
                    m_maxCount = value;
                }

                ensureCount(0);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes some items to ensure the list has enough room to add a
        /// certain number of new items. Post-condition: the size of the list
        /// will be smaller or equals to {<see cref="MaxCount"/> - 
        /// <paramref name="numberOfElementsToAdd"/>}.
        /// </summary>
        /// <param name="numberOfElementsToAdd">The expected number of new
        /// items to add.</param>
        private void ensureCount(int numberOfElementsToAdd)
        {
            // With no cap nothing is removed.
            if (m_maxCount <= 0)
            {
                return;
            }

            int nRealCount = Count;
            // With Count 5, MaxCount 5 and one item to add: 5 + 1 - 5 = 1, so the entry at index 0
            // is removed.
            int nElementsToRemove = nRealCount + numberOfElementsToAdd - m_maxCount;

            if(nElementsToRemove <= 0)
            {
                return;
            }

            // The entries to drop are gathered first and removed in one RemoveRange call, so
            // removal cannot shift the indices still being read.
            List<EventLogEntry> list = new List<EventLogEntry>(nElementsToRemove);

            // Always the first entries by position. Every caller keeps nElementsToRemove no larger
            // than Count, since single adds count 1 and AddItemsRange first trims its batch to
            // MaxCount, so this[i] stays in range.
            for (int i = 0; i < nElementsToRemove; i++)
            {
                list.Add(this[i]);
            }

            RemoveRange(list);
        }

        /// <summary>
        /// Overrides the <see cref="ObservableCollection{T}"/>'s AddItemRange
        /// method to ensure the size of the list is always the same as what
        /// the <see cref="MaxCount"/> property dictates.
        /// </summary>
        protected override IList<EventLogEntry> AddItemsRange(IEnumerable<EventLogEntry> items)
        {
            if (m_maxCount <= 0)
            {
                return base.AddItemsRange(items);
            }

            // The batch is materialized once, so a lazy sequence is not enumerated twice for
            // counting and adding.
            IList<EventLogEntry> list = items as IList<EventLogEntry> ?? items.ToList();

            // A batch larger than the cap keeps only its last MaxCount items; with a cap of 3 and
            // 5 items, the first 2 are skipped.
            if (list.Count > m_maxCount)
            {
                list = list.Skip(list.Count - m_maxCount).ToList();
            }

            // Room is made for the whole, possibly trimmed, batch before the base adds it.
            ensureCount(list.Count);

            return base.AddItemsRange(list);
        }

        /// <summary>
        /// Overrides the <see cref="ObservableCollection{T}"/>'s InsertItem
        /// method to ensure the size of the list is always the same as what
        /// the <see cref="MaxCount"/> property dictates, and that the index
        /// never goes past the end of the list.
        /// </summary>
        protected override void InsertItem(int index, EventLogEntry item)
        {

            // Trimming first can shrink the list, so the index is clamped afterwards. With cap 5
            // and 5 entries, inserting at 5 removes one entry and places the item at index 4, the
            // end.
            ensureCount(1);

            if (index > Count)
            {
                index = Count;
            }

            base.InsertItem(index, item);
        }

        /// <summary>
        /// Add appends through AddItem, so the cap of <see cref="MaxCount"/> is kept here too.
        /// </summary>
        protected override int AddItem(EventLogEntry item)
        {
            // Same cap as InsertItem, making room for one item before appending.
            ensureCount(1);

            return base.AddItem(item);
        }

        /// <summary>
        /// This method is reserved and will always return NULL.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the log entries from XML.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // The flags form a small state machine. bFoundEventLog opens the log, and bFoundEvent
            // and bFoundData mark being inside Event and Data. bFoundDatum marks a value waiting
            // for its Datum end tag, and bHasData marks an Event whose entry is still pending.
            bool bFoundEventLog = false;
            bool bFoundEvent = false;
            bool bFoundData = false;
            bool bFoundDatum = false;
            string strEventId = null;
            string strEventGroupId = null;
            string strSource = null;
            // Optional attributes default to empty strings; the required ones stay null until an
            // Event element sets them.
            string strSourceDetails = String.Empty;
            string strProjectName = String.Empty;
            string strProjectId = String.Empty;
            string strDistinguishedId = String.Empty;
            DateTime dtTimestamp = default(DateTime);
            Severity eSeverity = Severity.Message;
            EventState eState = EventState.Activated;
            EventType eEventType = EventType.Unknown;
            bool bHasData = false;
            bool bCanBeGrouped = true;
            object objDatum = null;
            List<object> listData = new List<object>();

            do
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Event elements are only accepted after an EventLog start element, so the
                    // enclosing element must carry that name; an empty EventLog yields no entries.
                    if (reader.Name.Equals("EventLog"))
                    {
                        if (reader.IsEmptyElement)
                        {
                            return;
                        }

                        bFoundEventLog = true;
                    }
                    else if (reader.Name.Equals("Event") && bFoundEventLog)
                    {
                        // A missing required attribute throws NullReferenceException, and a
                        // malformed timestamp, severity or state throws from its parser; either
                        // ends the whole read, keeping entries already added.
                        strEventId = reader["EventId"] ?? 
                            throw new NullReferenceException("Missing EventId");
                        strEventGroupId = reader["EventGroupId"] ??
                            throw new NullReferenceException("Missing timestamp");
                        dtTimestamp = DateTime.Parse(reader["Timestamp"] ??
                            throw new NullReferenceException("Missing timestamp"));
                        eSeverity = (Severity)Enum.Parse(typeof(Severity),
                            reader["Severity"] ??
                            throw new NullReferenceException("Missing Severity"));
                        eState = (EventState)Enum.Parse(typeof(EventState),
                            reader["State"] ?? 
                            throw new NullReferenceException("Missing State"));
                        strSource = reader["Source"] ??
                            throw new NullReferenceException("Missing source");
                        strSourceDetails = reader["SourceDetails"] ?? String.Empty;
                        strProjectName = reader["ProjectName"] ?? String.Empty;
                        strProjectId = reader["ProjectId"] ?? String.Empty;
                        strDistinguishedId = reader["DistinguishedId"] ?? String.Empty;

                        // A blank or absent EventType reads as Unknown instead of failing.
                        if (String.IsNullOrWhiteSpace(reader["EventType"]))
                        {
                            eEventType = EventType.Unknown;
                        }
                        else
                        {
                            eEventType = (EventType) Enum.Parse(typeof (EventType),
                            reader["EventType"] ??
                            throw new NullReferenceException("Missing EventType"));
                        }
                        // Boolean.TryParse always assigns its out argument, so a missing or
                        // unparsable CanBeGrouped attribute reads as false, not the initial true.
                        Boolean.TryParse(reader["CanBeGrouped"], out bCanBeGrouped);

                        // A self-closing Event has no data and is added at once.
                        if (reader.IsEmptyElement)
                        {
                            Add(EventLogEntry._Create(strEventId, strEventGroupId,
                                dtTimestamp, eSeverity, eState, strSource,
                                strSourceDetails, eEventType, bCanBeGrouped,
                                    strProjectName, strProjectId, strDistinguishedId));
                            bFoundEvent = false;
                        }
                        else
                        {
                            // Otherwise the entry is built when the Event end tag arrives, with
                            // whatever data was collected by then.
                            bHasData = true;
                            bFoundEvent = true;
                        }
                    }
                    else if (reader.Name.Equals("Data") && bFoundEvent)
                    {
                        // An empty Data element completes the entry right away and clears
                        // bHasData, so the following Event end tag adds nothing more.
                        if (reader.IsEmptyElement && bHasData)
                        {
                            Add(EventLogEntry._Create(strEventId ?? 
                                throw new NullReferenceException("Missing EventId"), 
                                strEventGroupId ?? throw new NullReferenceException("Missing event group id"),
                                    dtTimestamp, eSeverity, eState,
                                strSource ?? throw new NullReferenceException("Missing source"),
                                    strSourceDetails, eEventType, bCanBeGrouped,
                                    strProjectName, strProjectId, strDistinguishedId));
                            bFoundEvent = false;
                            bHasData = false;
                        }
                        else
                        {
                            bFoundData = true;
                        }
                    }
                    else if (reader.Name.Equals("Datum") && bFoundData)
                    {
                        // Passing true makes Type.GetType throw when the assembly-qualified name
                        // cannot be resolved.
                        Type oType = Type.GetType(reader["Type"] ?? throw new NullReferenceException("Missing Type"),
                            true);
                        XmlSerializer serializer = XmlSerializerCache.Default.GetSerializer(oType);

                        // Steps into Datum's content so the serializer starts on the serialized
                        // value's element.
                        reader.Read();
                        reader.MoveToElement();

                        objDatum = serializer.Deserialize(reader);

                        // After Deserialize the reader has moved past the value; if it now stands
                        // on an empty element the value is appended directly, otherwise it waits
                        // in objDatum for a Datum end tag.
                        if (reader.IsEmptyElement)
                        {
                            listData.Add(objDatum);
                        }
                        else
                        {
                            bFoundDatum = true;
                        }
                    }
                    else if (reader.Name.Equals("Null") && bFoundData)
                    {
                        // Null elements keep null items in their position in the data list.
                        objDatum = null;

                        if (reader.IsEmptyElement)
                        {
                            listData.Add(objDatum);
                        }
                        else
                        {
                            bFoundDatum = true;
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name.Equals("EventLog"))
                    {
                        return;
                    }
                    else if (reader.Name.Equals("Event"))
                    {
                        // Builds the pending entry from its own array copy of the collected data,
                        // then starts a fresh list for the next event.
                        if (bHasData)
                        {
                            Add(EventLogEntry._Create(strEventId ?? 
                                throw new NullReferenceException("Missing EventId"),
                                strEventGroupId ?? throw new NullReferenceException("Missing event group id"),
                                    dtTimestamp, eSeverity, eState,
                                strSource ?? throw new NullReferenceException("Missing source"),
                                    strSourceDetails, eEventType, bCanBeGrouped,
                                    strProjectName, strProjectId, strDistinguishedId, listData.ToArray()));

                            listData = new List<object>();
                            bHasData = false;
                        }

                        bFoundEvent = false;
                    }
                    else if (reader.Name.Equals("Data") && bFoundEvent)
                    {
                        // Leaving Data stops Datum and Null handling until the next Data element.
                        bFoundData = false;
                    }
                    else if (reader.Name.Equals("Datum") && bFoundData)
                    {
                        // Appends a value held back at Datum start and resets for the next one.
                        if (bFoundDatum)
                        {
                            listData.Add(objDatum);
                            objDatum = null;
                            bFoundDatum = false;
                        }
                    }
                }
            }
            while (reader.Read());
        }

        /// <summary>
        /// Writes the log entries as XML.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // Only Event elements are written; the enclosing element is written by the caller, and
            // ReadXml expects it to be named EventLog.
            foreach (EventLogEntry log in this)
            {
                writer.WriteStartElement("Event");
                writer.WriteAttributeString("EventId", log.EventId);
                writer.WriteAttributeString("EventGroupId", log.EventGroupId);
                writer.WriteAttributeString("Timestamp",
                    log.Timestamp.ToRoundtripString());
                writer.WriteAttributeString("Severity",
                    log.Severity.ToString());
                writer.WriteAttributeString("State",
                    log.State.ToString());
                writer.WriteAttributeString("Source", log.Source);
                writer.WriteAttributeString("SourceDetails", log.SourceDetails);
                writer.WriteAttributeString("EventType", log.EventType.ToString());
                writer.WriteAttributeString("CanBeGrouped", log.CanBeGrouped.ToString());
                writer.WriteAttributeString("ProjectName", log.ProjectName ?? String.Empty);
                // A null ProjectId is written as the empty GUID string, and a null ProjectName as
                // an empty string.
                writer.WriteAttributeString("ProjectId", log.ProjectId ?? Guid.Empty.ToString());
                // A null DistinguishedId is derived from EventId followed by the data joined with
                // "|". EventId E1 with data 3 and A gives E13|A, and null data items contribute
                // empty strings.
                writer.WriteAttributeString("DistinguishedId", log.DistinguishedId ??
                    $"{log.EventId}{String.Join("|", log.Data)}");

                // Entries without data get no Data element, so they read back as self-closing
                // Events with no data.
                if (log.Data.Count > 0)
                {
                    writer.WriteStartElement("Data");

                    foreach (object datum in log.Data)
                    {
                        if (datum != null)
                        {
                            writer.WriteStartElement("Datum");

                            // The assembly-qualified name lets ReadXml resolve the exact type with
                            // Type.GetType and fetch a matching serializer.
                            writer.WriteAttributeString("Type",
                                datum.GetType().AssemblyQualifiedName);

                            XmlSerializerCache.Default.GetSerializer(datum.GetType())
                                .Serialize(writer, datum);

                            writer.WriteEndElement();
                        }
                        else
                        {
                            // A Null element keeps the item's position and the item count intact
                            // on read-back.
                            writer.WriteStartElement("Null");
                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
