/*
 * Builds a PBus-X request from parameter collections: the constructor fixes the header fields and
 * the tag, and derives text identifiers. Encode turns these into bytes, and ToString turns them
 * into a readable hex dump. The tag comes from the caller or from a counter shared by all
 * instances. ReferenceId joins the tag to UntaggedReferenceId, which is the text that
 * PBusXIncomingMessage also builds from a decoded reply.
 */
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;
using DalroVio.Override;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Requests
{
    public class PBusXOutgoingMessage
        : RequestMessage, IOverrideRemotePortMessage
    {
        static readonly object m_syncRoot = new object();
        /// <summary>
        /// Shared by every instance. It is read and changed only inside the lock on m_syncRoot, so
        /// concurrent constructors do not interleave their updates.
        /// </summary>
        static int m_tagCounter = -1;

        readonly List<BaseRCPAdvParametersCollection> m_collections;
        readonly PBusXFlags m_flags;
        readonly int m_tag;
        readonly byte m_version;

        #region IOverrideRemotePortMessage Members

        public int RemotePort => 8082;

        #endregion

        public ReadOnlyCollection<BaseRCPAdvParametersCollection> Collections { get; }

        public sealed override string MessageId { get; }

        public override string ReferenceId { get; }

        public override TimeSpan Timeout => TimeSpan.FromMilliseconds(1000);

        public string UntaggedReferenceId { get; }

        public PBusXOutgoingMessage(
            int? tag,
            params BaseRCPAdvParametersCollection[] collection)
            : base(
                String.Empty,
                computePriority(collection),
                3)
        {
            m_version = 0;
            m_flags = PBusXFlags.None;
            // A caller-supplied tag is used as given and leaves the shared counter untouched.
            if (!tag.HasValue)
            {
                lock (m_syncRoot)
                {
                    m_tagCounter = m_tagCounter.WraparoundIncrement();
                    if (m_tagCounter == Int32.MaxValue)
                    {
                        m_tagCounter.WraparoundIncrement();
                    }
                    m_tag = m_tagCounter;
                }
            }
            else
            {
                m_tag = tag.Value;
            }


            m_collections = new List<BaseRCPAdvParametersCollection>();
            m_collections.AddRange(collection);
            if (m_collections.Count > 0)
            {
                // Each collection becomes ID char, "*0", Address as four hex digits, "*", then
                // Size as four hex digits. For example, ID 'R', Address 0x1A and Size 0x10 give
                // "R*0001A*0010", and several collections are joined with '|'.
                MessageId = string.Join(
                    '|',
                    from x in m_collections
                    select $"{(char)x.ID}*0{x.Address:X4}*{x.Size:X4}");
                // Same form as MessageId without the size, so "R*0001A". With tag 5, ReferenceId
                // becomes "5|R*0001A".
                UntaggedReferenceId = string.Join(
                    '|',
                    from x in m_collections
                    select $"{(char)x.ID}*0{x.Address:X4}");
            }
            else
            {
                // With no collections both identifiers fall back to "NONE", so ReferenceId
                // becomes, for example, "5|NONE".
                MessageId = "NONE";
                UntaggedReferenceId = "NONE";
            }

            ReferenceId = $"{m_tag}|{UntaggedReferenceId}";
            Collections = m_collections.AsReadOnly();
        }

        /// <summary>
        /// Returns 3 when at least one collection is a RCPAdvReadParametersCollection, otherwise 6.
        /// An empty array also gives 6.
        /// </summary>
        static int computePriority(
            IEnumerable<BaseRCPAdvParametersCollection> parameters)
        {
            if (!parameters.Any(collection => collection is RCPAdvReadParametersCollection))
            {
                return 6;
            }
            return 3;
        }

        /// <summary>
        /// Writes version, flags and tag as hex, then each collection's ToString, separated by '|'.
        /// It is used only for ToString.
        /// </summary>
        protected string GetPayloadString()
        {
            var builder = new StringBuilder();

            builder.Append(m_version.ToHexString());
            builder.Append('|');
            builder.Append(((byte)m_flags).ToHexString());
            builder.Append('|');
            builder.Append(m_tag.ToHexString());
            foreach (var x in m_collections)
            {
                builder.Append('|');
                builder.Append(x);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Writes version byte, flags byte and tag, then each collection in list order. This is the
        /// order PBusXIncomingMessage.OnDecode reads them back.
        /// </summary>
        public override byte[] Encode()
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(m_version);
                stream.Write((byte)m_flags);
                stream.Write(m_tag);

                foreach (var x in m_collections)
                {
                    x.Encode(stream);
                }

                return stream.ToArray();
            }
        }

        public override string ToString()
        {
            return $"{{{CreationTime.ToANSIString()}}} [{GetPayloadString()}]";
        }
    }
}
