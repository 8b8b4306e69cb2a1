/*
 * Decodes an incoming frame into a list of read ('R') and write ('W') parameter collections, then
 * derives identifiers and display text from that list. OnDecode drops the first byte, unescapes
 * the rest and passes the payload region to DecodePayload, which fills m_Collections. ReferenceId,
 * MessageId, Collections and ToString all read that list, so they reflect the most recent decode.
 * Before any decode the list is null and both identifiers return "NONE".
 */
using System.Collections.Generic;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Extensions;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages
{
    public class BaseIncomingMessage : ResponseMessage
    {
        /// <summary>
        /// Null until DecodePayload runs; each call replaces it with a new list.
        /// </summary>
        private List<BaseRCPAdvParametersCollection> m_Collections;
        public override string ReferenceId
        {
            get
            {
                if (this.Collections == null)
                    return "NONE";

                // Builds one entry per collection, separated by '|': the ID as a character, then
                // "*0" and the address in at least four hex digits. For example, ID 'R' with
                // address 0x12 gives "R*00012".
                return this.Collections.Count > 0 ? this.Collections.ToSequenceString(string.Empty, string.Empty,
                    "|", x => string.Format("{0}*0{1:X4}", (char)x.ID, x.Address, x.Size)) : "NONE";
            }
        }

        public override string MessageId
        {
            get
            {
                if (this.Collections == null)
                    return "NONE";

                // Same as ReferenceId with "*" and the size in hex appended; ID 'W', address 0x12,
                // size 4 gives "W*00012*0004".
                return this.Collections.Count > 0 ? this.Collections.ToSequenceString(string.Empty, string.Empty,
                    "|", x => string.Format("{0}*0{1:X4}*{2:X4}", (char)x.ID, x.Address, x.Size)) : "NONE";
            }
        }
        private int m_Tag;

        public int Tag32 { get { return m_Tag; } }

        public System.Collections.ObjectModel.ReadOnlyCollection<BaseRCPAdvParametersCollection> Collections
        {
            // A read-only wrapper over m_Collections, or null when no payload has been decoded
            // yet.
            get { return m_Collections?.AsReadOnly(); }
        }

        protected BaseIncomingMessage(int priority, byte[] buffer, int offset, int count)
            : base(priority, buffer, offset, count)
        {
        }

        /// <summary>
        /// Public construction uses priority 6; subclasses choose their own priority through the
        /// protected constructor.
        /// </summary>
        public BaseIncomingMessage(byte[] buffer, int offset, int count)
            : this(6, buffer, offset, count)
        {
        }


        protected sealed override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
        {
            // This value is kept on the length-accepted path whether or not DecodePayload
            // succeeds.
            sourceId = "00";
            // Frames shorter than 12 bytes are rejected with a null source id.
            if (count >= 12)
            {
                // Skips the first byte and unescapes the remaining count - 1 bytes with the RCP
                // helper, so from here on count is the unescaped length.
                var unescapedBuffer = DalroVio.Audio.Network.Protocols.RCP.Utilities.GetUnescapedBuffer(buffer, offset + 1, count - 1);
                count = unescapedBuffer.Length;

                var start = 9;
                // The payload starts at index 9 and leaves out the last two bytes; an unescaped
                // length of 20 gives bytes 9 through 17, a length of 9.
                var length = count - start - 2;

                var result = DecodePayload(unescapedBuffer,
                    start,
                    length,
                    out _);
                return result;
            }

            sourceId = null;
            return false;
        }

        /// <summary>
        /// Rebuilds m_Collections from scratch by decoding consecutive sections until fewer than
        /// five bytes remain, the buffer ends, or a section consumes nothing.
        /// </summary>
        protected virtual bool DecodePayload(byte[] buffer, int offset, int count, out int decodedCount)
        {
            m_Collections = new List<BaseRCPAdvParametersCollection>();
            byte operation;
            int decodedSectionCount = 0;
            decodedCount = 0;
            while (count >= 5 /* at least 1 char operation + 4 byte address*/ && offset < buffer.Length)
            {
                operation = buffer[offset];

                BaseRCPAdvParametersCollection section = null;
                // 'R' starts a read section and 'W' starts a write section; each section decodes
                // itself and reports how many bytes it used.
                if (operation == 'R')
                {
                    section = new RCPAdvReadParametersCollection();
                    section.Decode(buffer, offset, count, out decodedSectionCount);
                }
                else if (operation == 'W')
                {
                    section = new RCPAdvWriteParametersCollection();
                    section.Decode(buffer, offset, count, out decodedSectionCount);
                }

                if (section != null)
                {
                    this.m_Collections.Add(section);
                }
                // A zero byte count would never move offset forward, so the loop ends here.
                if (decodedSectionCount == 0)
                {
                    break;
                }

                decodedCount += decodedSectionCount;
                offset += decodedSectionCount;
                count -= decodedSectionCount;
            }
            // Returns true only if at least one section was added; decodedCount holds the total
            // bytes consumed.
            return m_Collections.Count > 0;
        }

        protected string GetPayloadString()
        {
            // Needs a prior decode, because iterating a null m_Collections throws. The text is the
            // tag in hex, followed by '|' and each collection's text.
            var result = new StringBuilder(m_Tag.ToHexString());
            foreach (var component in m_Collections)
            {
                result.Append("|" + component);
            }
            return result.ToString();
        }


        public override string ToString()
        {
            var payload = GetPayloadString();
            // Wraps the payload as "{creation time} [STX|payload|?|ETX]".
            return "{" + CreationTime.ToANSIString() + "} [STX|" + (string.IsNullOrEmpty(payload) ? string.Empty : payload) + "|?|ETX]";
        }
    }
}
