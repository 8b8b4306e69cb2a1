/*
 * Base for v1 outgoing messages that carry a protobuf Envelope. Assigning Content writes the
 * message's Tag into the envelope, and Encode serializes the envelope with protobuf-net. The base
 * encoding is used only while no content is set.
 */
using System.IO;
using Flexa.Protocol;
using DalroVio.Audio.Protocols.Flexa.Messages;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages
{
    public abstract class BaseOutgoingMessage : Flexa.Messages.BaseOutgoingMessage
    {
        private Envelope m_Content;

        protected static byte[] ComputeChecksum(byte[] encodedData)
        {
            // The XOR covers every byte except the last two. For example, 10 bytes gives a
            // checksum over the first 8; fewer than 3 bytes gives 0, which Utilities raises to 10.
            var calculated = Utilities.ComputeChecksum(encodedData, encodedData.Length - 1 - 1);
            return new byte[] { calculated };
        }

        public Envelope Content
        {
            get => m_Content;
            set
            {
                m_Content = value;
                // Each assignment overwrites any tag already in the envelope, so the envelope
                // always matches this message's Tag.
                if (m_Content != null)
                    m_Content.tag = (uint)Tag;
            }
        }

        public override int ProtocolVersion => FlexaProtocolHandlerV1.ProtocolVersion;

        protected BaseOutgoingMessage(string destinationId, int tag32, int priority)
            : base(destinationId, tag32, priority)
        { }

        protected BaseOutgoingMessage(string destinationId, int tag32, byte messageId, int priority)
            : base(destinationId, tag32, messageId, priority)
        { }

        public override byte[] Encode()
        {
            // Once content is set, only the protobuf bytes are produced and the base encoding is
            // skipped.
            if (m_Content != null)
                return GetSerializedContent();
            return base.Encode();
        }

        private byte[] GetSerializedContent()
        {
            using (var stream = new MemoryStream())
            {
                // The serialized bytes come from the envelope at the time of the call, so later
                // changes to Content affect the next Encode.
                ProtoBuf.Serializer.Serialize(stream, m_Content);
                return stream.ToArray();
            }
        }

        public override string ToString()
        {
            if (m_Content != null)
                return m_Content.ToStringEx();
            return base.ToString();
        }
    }
}
