/*
 * Builds an outgoing request frame from a numeric tag and a list of parameter collections. The
 * tagged constructor sets the priority to 3 when any collection is a read collection and to 6
 * otherwise. When no tag is given, it draws one from a counter that all instances share, under a
 * lock. Encode writes the tag and each collection into a payload and computes a CRC16 over it,
 * then escapes the payload and CRC and frames them between 0x02 and 0x03.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Extensions;
using DalroVio.Network.Messages;
using DalroVio.Mathematics;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    public class BaseOutgoingMessage : RequestMessage
    {
        /// <summary>
        /// Shared by every instance and changed only inside the lock on m_SyncRoot; it starts at -1
        /// before any tag is generated.
        /// </summary>
        private static int m_TagCounter = -1;
        private static readonly object m_SyncRoot = new object();

        private readonly List<BaseRCPAdvParametersCollection> m_Collections = new List<BaseRCPAdvParametersCollection>();
        private readonly int m_Tag;
        private readonly byte m_MessageId;

        public ReadOnlyCollection<BaseRCPAdvParametersCollection> Collections { get { return this.m_Collections.AsReadOnly(); } }

        public int Tag { get; private set; }

        /// <summary>
        /// The byte is shown as two upper-case hex digits, so 0x0A gives "0A".
        /// </summary>
        public sealed override string MessageId { get { return this.m_MessageId.ToString("X2"); } }

        public override string ReferenceId
        {
            get
            {
                if (this.m_Tag.ToString() + '|' + this.Collections?.ToString() == null) return "NONE";
                // With no collections there is nothing to reference, so the fixed text "NONE" is
                // returned.
                if (this.Collections.Count <= 0) return "NONE";
                // Each collection becomes its ID as a character, then "*0", then its address in
                // four hex digits, and the parts are joined by "|". For example, ID 0x52 with
                // address 0x1A gives "R*0001A".
                return this.Collections.ToSequenceString(string.Empty, string.Empty, "|",
                                                         x => $"{(char)x.ID}*0{x.Address:X4}");
            }
        }

        public override TimeSpan Timeout { get { return TimeSpan.FromMilliseconds(150); } }

        /// <summary>
        /// A null list counts as having no read collection and gets priority 6.
        /// </summary>
        private static Int32 ComputePriority(IEnumerable<BaseRCPAdvParametersCollection> parameters)
        {
            if (parameters == null) return 6;
            return parameters.Any(collection => collection is RCPAdvReadParametersCollection) ? 3 : 6;
        }
            
        public BaseOutgoingMessage(string destinationId, byte messageId, Int32 priority, Int32 maxRetries)
          : base(destinationId, priority, maxRetries)
        {
            this.m_MessageId = messageId;
        }

        /// <summary>
        /// Uses an empty destination, message id 0x00 and a single retry. Collections keep the
        /// given order, which is also the order they are encoded in.
        /// </summary>
        public BaseOutgoingMessage(Int32? tag, params BaseRCPAdvParametersCollection[] collection)
          : this(string.Empty, 0x00, ComputePriority(collection), 1)
        {
            if (tag.HasValue == false)
            {
                // The lock stops two messages built at the same time from getting the same
                // generated tag.
                lock (BaseOutgoingMessage.m_SyncRoot)
                {
                    BaseOutgoingMessage.m_TagCounter = BaseOutgoingMessage.m_TagCounter.WraparoundIncrement();
                    if (BaseOutgoingMessage.m_TagCounter == int.MaxValue) BaseOutgoingMessage.m_TagCounter.WraparoundIncrement();
                    this.m_Tag = BaseOutgoingMessage.m_TagCounter;
                }
            }
            else
            {
                this.m_Tag = (Int32)tag;
            }

            this.Tag = this.m_Tag;

            this.m_Collections = new List<BaseRCPAdvParametersCollection>();
            this.m_Collections.AddRange(collection);
        }

        protected void EncodePayload(Stream stream)
        {
            // The tag is written before any collection, so the payload always begins with it.
            stream.Write(this.m_Tag);

            foreach (BaseRCPAdvParametersCollection feature in this.m_Collections)
            {
                feature.Encode(stream);
            }
        }

        protected string GetPayloadString()
        {
            StringBuilder representation = new StringBuilder(this.m_Tag.ToHexString());

            foreach (BaseRCPAdvParametersCollection feature in this.m_Collections)
            {
                representation.Append("|" + feature);
            }

            return representation.ToString();
        }

        public override string ToString()
        {
            String payload = this.GetPayloadString();
            // The CRC is not computed here and is shown as "?".
            return "{" + this.CreationTime.ToANSIString() + "} [STX|" + (string.IsNullOrEmpty(payload) ? string.Empty : payload) + "|?|ETX]";
        }

        #region Encoder To Bytes
        public override byte[] Encode()
        {
            using (MemoryStream temporaryStream = new MemoryStream())
            {
                this.EncodePayload(temporaryStream);
                byte[] payloadBuffer = temporaryStream.ToArray();

                // The CRC covers the unescaped payload, so it must be taken before escaping.
                ushort crc = CRC16.Compute(0x00, payloadBuffer);
                byte[] escapedPayloadBuffer = Utilities.GetEscapedBuffer(payloadBuffer);

                //Encode STX-PAYLOAD-CRC-ETX
                temporaryStream.Seek(0, SeekOrigin.Begin);
                // Writing restarts at the start of the stream, so the framed output goes over the
                // raw payload already held there.
                temporaryStream.WriteByte(0x02);
                temporaryStream.Write(escapedPayloadBuffer);
                // The CRC bytes come in the machine's byte order and are escaped in the same way
                // as the payload.
                temporaryStream.Write(Utilities.GetEscapedBuffer(BitConverter.GetBytes(crc)));

                temporaryStream.WriteByte(0x03);
                return temporaryStream.ToArray();
            }
        }
        #endregion
    }
}
