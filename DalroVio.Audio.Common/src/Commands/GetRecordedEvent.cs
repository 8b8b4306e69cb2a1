/*
 * Requests a recorded event by id and appends that id to the base CommandId, so id 7 adds "7". The
 * parameterless form uses UInt16.MaxValue as the id.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class GetRecordedEvent : Command 
    {
        private readonly UInt16 m_Id;

        public UInt16 Id { get { return m_Id; } }
        public override String CommandId { get { return (base.CommandId + m_Id.ToString()); } }

        public GetRecordedEvent() : this(UInt16.MaxValue) { }
        public GetRecordedEvent(UInt16 id) { m_Id = id; }
    }
}
