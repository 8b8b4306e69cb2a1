/*
 * Parses received frames. `OnDecode` reads the header fields at fixed offsets and passes the
 * remainder to `DecodePayload`. `DecodePayload` splits it into parameter collections by each
 * collection's leading type byte, then lets subclasses check or extract data through
 * `OnPayloadDecoded`. `ReferenceId` has the same shape as the outgoing message's `ReferenceId`,
 * with the source id in place of the destination id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.Adau.Messages
{
    public class BaseIncomingMessage : ResponseMessage
    {
        /// <summary>
        /// Raw message id byte, taken from the fourth byte of the frame in `OnDecode`.
        /// </summary>
        protected byte _idMsg;

        private string m_BaseModelId;

        public sealed override string MessageId => _idMsg.ToString("X2");

        public sealed override string ReferenceId
        {
            get
            {
                string result = string.Empty;
                try
                {
#pragma warning disable CA1305 // Specify IFormatProvider
#pragma warning disable CA1307 // Specify StringComparison
                    // `SourceId` is parsed as a decimal byte and rewritten in hex. A non-numeric
                    // id or one above 255 throws, which falls to the catch and leaves an empty
                    // string.
                    result = $"{MessageId}|" + byte.Parse(SourceId).ToHexString() + "|" + Tag32.ToString("X4") + "|" + GetCollectionsReferenceString();
#pragma warning restore CA1307 // Specify StringComparison
#pragma warning restore CA1305 // Specify IFormatProvider
                }
                catch (Exception)
                {
                    // Just catch all exceptions and dump the result :)
                }

                return result;
            }
        }

        public uint ModuleId
        {
            get
            {
                if (Collections == null || Collections.Count <= 0) return 0;
                // Bits 20 to 23 of the first collection's address. For example 0x312000 & 0xF00000
                // is 0x300000, and shifted right by 20 that gives 3. It gives 0 when there are no
                // collections.
                return (Collections[0].Address & 0xf00000) >> 20;
            }
        }

        public int Tag32 { get; set; }

        public byte Checksum { get; private set; }

        public ReadOnlyCollection<BaseRCPParametersCollection> Collections { get; private set; }

        public BaseIncomingMessage(int priority, byte[] buffer, int offset, int count)
        : base(priority, buffer, offset, count)
        {
        }

        private string GetCollectionsReferenceString()
        {
            return
                Collections.ToSequenceString(string.Empty, string.Empty, "|", delegate (BaseRCPParametersCollection x)
                    {
                        // Each entry is the collection's ID byte as a character, a star, and its
                        // address in at least four hex digits.
                        return $"{(char)x.ID}*{x.Address:X4}";
                    });
        }

        /// <summary>
        /// Walks the payload one collection at a time, picking a decoder by the first byte: 82
        /// read, 87 write, 67 CRC, 69 erase. Any other byte returns false at once, leaving
        /// `Collections` unset.
        /// </summary>
        private bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;
            List<BaseRCPParametersCollection> list = new List<BaseRCPParametersCollection>();
            int consumedCount = default;
            // A tail shorter than five bytes is left undecoded and does not count as an error.
            while (count >= 5)
            {
                byte collectionType = buffer[offset];
                BaseRCPParametersCollection baseRCPParametersCollection;
                switch (collectionType)
                {
                    case 82:
                        baseRCPParametersCollection = new RCPReadParametersCollection();
                        baseRCPParametersCollection.Decode(buffer, offset, count, out consumedCount);
                        break;
                    case 87:
                        baseRCPParametersCollection = new RCPWriteParametersCollection();
                        baseRCPParametersCollection.Decode(buffer, offset, count, out consumedCount);
                        break;
                    case 67:
                        baseRCPParametersCollection = new RCPReadCRCParametersCollection();
                        baseRCPParametersCollection.Decode(buffer, offset, count, out consumedCount);
                        break;
                    case 69:
                        baseRCPParametersCollection = new RCPEraseParametersCollection();
                        baseRCPParametersCollection.Decode(buffer, offset, count, out consumedCount);
                        break;
                    default:
                        return false;
                }

                list.Add(baseRCPParametersCollection);
                // Each Decode reports through consumedCount how many bytes it consumed, which advances the
                // cursor; a zero would loop forever.
                decodedCount += consumedCount;
                offset               += consumedCount;
                count                -= consumedCount;
            }

            // `Collections` is assigned only after the whole payload is walked, so a rejected
            // payload never exposes a partial list.
            Collections = list.AsReadOnly();
            return OnPayloadDecoded();
        }

        /// <summary>
        /// Hook for subclasses to validate or read the decoded collections; returning false rejects
        /// the message.
        /// </summary>
        protected virtual bool OnPayloadDecoded()
        {
            return true;
        }

        protected sealed override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
        {
            // Twelve bytes is the smallest frame: one leading byte, 2 source characters, the id, 2
            // model characters, 4 tag bytes, then checksum and end byte. The payload is what lies
            // between.
            if (count >= 12)
            {
                sourceId = Encoding.ASCII.GetString(buffer, offset + 1, 2);
                _idMsg = buffer[offset + 1 + 2];
                m_BaseModelId = Encoding.ASCII.GetString(buffer, offset + 1 + 2 + 1, 2);
                // Read with `BitConverter`, so the byte order is the machine's, matching how
                // `BaseOutgoingMessage` writes its tag.
                Tag32 = BitConverter.ToInt32(buffer, offset + 6);
                // Taken relative to the end of the whole buffer, not to `offset + count`.
                Checksum = buffer[buffer.Length - 2];
                int decodedCount;
                int payloadCount = count - 12;
                // The payload begins after the 10 header bytes and leaves out the final 2 bytes,
                // checksum and end byte.
                return DecodePayload(buffer, offset + 10, payloadCount, out decodedCount);
            }

            sourceId = null;
            return false;
        }

        public override string ToString()
        {
            // Shows the decoded fields in frame order.
            if (!IsValid) return "INVALID";
            return "[STX|" + SourceId.PadLeft(2, '0') + "|" + MessageId + "|" + m_BaseModelId.ToUpper() + "|" + Tag32.ToHexString(4) + "|" + GetPayloadString() + "|" + Checksum + "|ETX]";
        }

        protected virtual string GetPayloadString()
        {
            return Collections.ToSequenceString(string.Empty, string.Empty, "|");
        }
    }
}
