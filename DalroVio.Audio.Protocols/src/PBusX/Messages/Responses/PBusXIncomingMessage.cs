/*
 * Decodes a PBus-X reply frame into version, flags, a 32-bit tag and a list of typed parameter
 * collections. It also derives the same identifier strings as PBusXOutgoingMessage. OnDecode fills
 * the fields and the list, and the identifier properties compute their text from the list each
 * time they are read. So a reply with the same tag and collection IDs and addresses as a request
 * produces an identical ReferenceId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Responses
{
    public class PBusXIncomingMessage
        : ResponseMessage
    {
        public ReadOnlyCollection<BaseRCPAdvParametersCollection> Collections { get; }

        public PBusXFlags Flags { get; private set; }

        public override string MessageId
        {
            get
            {
                // Recomputed on every read from the collections decoded so far, using the same
                // "R*0001A*0010" form as the outgoing side.
                if (m_collections.Count <= 0)
                {
                    return "NONE";
                }
                return string.Join(
                    '|',
                    from x in m_collections
                    select $"{(char)x.ID}*0{x.Address:X4}*{x.Size:X4}");
            }
        }

        public override string ReferenceId
        {
            get
            {
                return Tag32.ToString() + "|" + UntaggedReferenceId;
            }
        }

        public int Tag32 { get; private set; }

        public string UntaggedReferenceId
        {
            get
            {
                if (m_collections.Count <= 0)
                {
                    return "NONE";
                }
                return string.Join(
                    '|',
                    from x in m_collections
                    select $"{(char)x.ID}*0{x.Address:X4}");
            }
        }

        public byte Version { get; private set; }

        /// <summary>
        /// Filled only by OnDecode. Collections is a read-only view over this same list, so it
        /// reflects later additions.
        /// </summary>
        readonly List<BaseRCPAdvParametersCollection> m_collections = new List<BaseRCPAdvParametersCollection>();

        protected PBusXIncomingMessage(
            int priority,
            byte[] buffer,
            int offset,
            int count)
            : base(priority, buffer, offset, count)
        {
            Collections = m_collections.AsReadOnly();
        }

        /// <summary>
        /// Default priority 6; subclasses can choose another value through the protected
        /// constructor.
        /// </summary>
        public PBusXIncomingMessage(
            byte[] buffer,
            int offset,
            int count)
            : this(
                6,
                buffer,
                offset,
                count) { }

        protected string GetPayloadString()
        {
            var builder = new StringBuilder();

            builder.Append(Version.ToHexString());
            builder.Append('|');
            builder.Append(((byte)Flags).ToHexString());
            builder.Append('|');
            builder.Append(Tag32.ToHexString());
            foreach (var x in m_collections)
            {
                builder.Append('|');
                builder.Append(x);
            }

            return builder.ToString();
        }

        protected override sealed bool OnDecode(
            byte[] buffer,
            int offset,
            int count,
            out string sourceId)
        {
            // The source id is always reported as "00".
            sourceId = "00";
            var end = offset + count;
            // A frame needs at least 15 bytes: 6 header bytes (version, flags, 4-byte tag) leave
            // at least 9 for the first collection.
            if (count < 15 ||
                buffer.Length < offset + count)
            {
                return false;
            }

            Version = buffer[offset];
            offset++;

            Flags = (PBusXFlags)buffer[offset];
            offset++;

            // Frames without the ReqResp flag are rejected before the tag or any collection is
            // read.
            if (!Flags.HasFlag(PBusXFlags.ReqResp))
            {
                return false;
            }

            // BitConverter reads the tag in the machine's byte order.
            Tag32 = BitConverter.ToInt32(
                buffer,
                offset);
            offset += 4;

            // A do-while is enough because the length check guarantees bytes remain after the
            // header. Each pass decodes one collection and advances by the payload size that
            // collection reports, stopping once offset reaches end.
            do
            {
                var code = buffer[offset];

                BaseRCPAdvParametersCollection x;
                // The leading code byte picks the collection type: 'R' for read, 'W' for write,
                // 'C' for CRC read. Any other byte is logged with the MessageId built so far, and
                // decoding fails.
                switch (code)
                {
                    case (byte)'R':
                        x = new RCPAdvReadParametersCollection();
                        break;
                    case (byte)'W':
                        x = new RCPAdvWriteParametersCollection();
                        break;
                    case (byte)'C':
                        x = new RCPAdvReadCRCParametersCollection();
                        break;
                    default:
                        DalroVio.Diagnostics.Logging.Logger.GetInstance().AddLog($"MessageId: {MessageId} - Code '{code}' is unknown.");
                        return false;
                }

                // The remaining length is passed as the frame end minus offset, so it holds
                // wherever the frame starts in the buffer.
                if (!x.Decode(
                    buffer,
                    offset,
                    end - offset,
                    out var payloadSize))
                {
                    return false;
                }

                m_collections.Add(x);

                offset += payloadSize;
            }
            while (offset < end);

            return true;
        }

        public override string ToString()
        {
            return $"{{{CreationTime.ToANSIString()}}} [{GetPayloadString()}]";
        }
    }
}
