/*
 * Immutable event with an id, time offset, channel and type, built only inside this assembly
 * because the constructor is internal.
 */
using System;

namespace DalroVio.Audio.Common
{

    public class RecordedEvent
    {
        private readonly ChannelIdentifier m_Channel;
        private readonly RecordedEventType m_EventType;
        private readonly TimeSpan m_TimeOffset;
        private readonly ushort m_UniqueId;

        public ushort UniqueId
        {
            get { return m_UniqueId; }
        }

        public TimeSpan TimeOffset
        {
            get { return m_TimeOffset; }
        }

        public ChannelIdentifier Channel
        {
            get { return m_Channel; }
        }

        public RecordedEventType EventType
        {
            get { return m_EventType; }
        }

        /// <summary>
        /// Id 65535 (ushort.MaxValue) marks the last event of a sequence. Every other id, including
        /// 0, does not, and any event carrying 65535 reports IsLast.
        /// </summary>
        public bool IsLast
        {
            get { return m_UniqueId == ushort.MaxValue; }
        }

        internal RecordedEvent(ushort uniqueId, TimeSpan timeOffset, ChannelIdentifier channel, RecordedEventType eventType)
        {
            m_UniqueId = uniqueId;
            m_TimeOffset = timeOffset;
            m_Channel = channel;
            m_EventType = eventType;
        }
    }

}
