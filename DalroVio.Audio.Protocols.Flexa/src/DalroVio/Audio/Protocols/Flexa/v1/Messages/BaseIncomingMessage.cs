/*
 * Wraps an already decoded protobuf Envelope as a v1 incoming message. The base class receives a
 * single zero byte with offset 0 and count 1, and OnDecode reports success without reading the
 * buffer. The envelope supplies the tag, the meter classification and the text form.
 */
using Flexa.Protocol;
using DalroVio.Audio.Protocols.Flexa.Messages;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using DalroVio.Network.Interfaces;
using System;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages
{
    public class BaseIncomingMessage : Flexa.Messages.BaseIncomingMessage, ICanBeMeterMessage
    {
        /// <summary>
        /// Readings and Alarm payloads count as meter messages; a null envelope or payload gives
        /// false.
        /// </summary>
        public bool IsMeterMessage => Content?.payload?.type is Payload.Type.Readings or Payload.Type.Alarm;
        public Envelope Content { get; }
        public override int ProtocolVersion => FlexaProtocolHandlerV1.ProtocolVersion;

        public BaseIncomingMessage(int priority, Envelope envelope)
            : base(priority, new byte[] { 0x00 }, 0, 1)
        {
            Content = envelope;
            // With a null envelope, Tag32 keeps whatever the base constructor set.
            if (Content != null)
                Tag32 = (int)Content.tag;
        }

        protected sealed override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
        {
            // Always succeeds with source id "00", whatever the buffer holds.
            sourceId = "00";
            return true;
        }

        public override string GetMessageShortDescription()
        {
            return Content?.payload?.type.ToString() ?? base.GetMessageShortDescription();
        }

        public override string ToString()
        {
            // An invalid message or missing envelope prints as "INVALID".
            if (!IsValid || Content == null)
                return "INVALID";
            return Content.ToStringEx();
        }

    }
}
