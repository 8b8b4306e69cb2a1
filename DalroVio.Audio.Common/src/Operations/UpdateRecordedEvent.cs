/*
 * Operation that builds one RecordedEvent from an id, a time offset, a channel and an event type,
 * and exposes that event.
 */
using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateRecordedEvent : Operation
    {
        private readonly RecordedEvent m_Event;

        public RecordedEvent Event
        {
            get { return m_Event; }
        }

        public UpdateRecordedEvent(UInt16 uniqueId, TimeSpan timeOffset, ChannelIdentifier channel, RecordedEventType eventType)
        {
            m_Event = new RecordedEvent(uniqueId, timeOffset, channel, eventType);
        }
    }
}
