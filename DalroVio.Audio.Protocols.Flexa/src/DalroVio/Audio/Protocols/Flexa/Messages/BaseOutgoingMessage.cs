using System;
using System.IO;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Flexa.Messages
{
    /// <summary>
    /// Request of any Flexa protocol version. The 32-bit tag identifies the request: a reply that
    /// carries the same tag answers it (ReferenceId).
    /// </summary>
    public abstract class BaseOutgoingMessage : RequestMessage
    {
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(5);

        private TimeSpan m_Timeout = DefaultTimeout;

        public int Tag { get; }

        /// <summary>
        /// Command byte of the framed transport; 0 when the message has none.
        /// </summary>
        public byte CommandId { get; }

        public abstract int ProtocolVersion { get; }

        public override string MessageId => Tag.ToString();

        public override string ReferenceId => Tag.ToString();

        public override TimeSpan Timeout => m_Timeout;

        protected BaseOutgoingMessage(string destinationId, int tag32, int priority)
            : base(destinationId, priority, 0)
        {
            Tag = tag32;
        }

        protected BaseOutgoingMessage(string destinationId, int tag32, byte messageId, int priority)
            : this(destinationId, tag32, priority)
        {
            CommandId = messageId;
        }

        public void SetTimeout(TimeSpan timeout)
        {
            m_Timeout = timeout;
        }

        /// <summary>
        /// Framed form: STX, the tag (4 bytes, most significant first), the command byte, the
        /// checksum of everything before it and ETX; reserved bytes inside the frame are escaped.
        /// </summary>
        public override byte[] Encode()
        {
            using (var stream = new MemoryStream())
            {
                stream.WriteByte(Constants.STX);
                stream.WriteByte((byte)(Tag >> 24));
                stream.WriteByte((byte)(Tag >> 16));
                stream.WriteByte((byte)(Tag >> 8));
                stream.WriteByte((byte)Tag);
                stream.WriteByte(CommandId);
                stream.WriteByte(0);
                stream.WriteByte(Constants.ETX);
                var frame = stream.ToArray();
                frame[frame.Length - 2] = Utilities.ComputeChecksum(frame, frame.Length - 2);
                return Utilities.GetEscapedFrame(frame);
            }
        }
    }
}
