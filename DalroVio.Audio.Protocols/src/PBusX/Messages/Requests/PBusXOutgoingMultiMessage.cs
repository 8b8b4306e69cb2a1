/*
 * Groups several PBusXOutgoingMessage instances into one read-only indexed list. It joins their
 * ReferenceId and UntaggedReferenceId values with "_", for example "5|R*0001A_6|W*00020". An empty
 * input gives "N/D" for both.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Protocols.PBusX.Messages.Requests
{
    public class PBusXOutgoingMultiMessage
        : IReadOnlyList<PBusXOutgoingMessage>
    {
        readonly PBusXOutgoingMessage[] m_messages;

        public string ReferenceId { get; private set; }
        public string UntaggedReferenceId { get; private set; }

        public int Count => m_messages.Length;

        public PBusXOutgoingMultiMessage(
            IEnumerable<PBusXOutgoingMessage> messages)
        {
            // The sequence is enumerated once here. Count, the indexer and the enumerator all read
            // this array.
            m_messages = messages.ToArray();

            if (m_messages.Length > 0)
            {
                ReferenceId = string.Join(
                    "_",
                    from x in m_messages
                    select x.ReferenceId);

                UntaggedReferenceId = string.Join(
                    "_",
                    from x in m_messages
                    select x.UntaggedReferenceId);
            }
            else
            {
                ReferenceId = "N/D";
                UntaggedReferenceId = "N/D";
            }
        }

        /// <summary>
        /// Returns the context's unique message id, or 0 when context is null.
        /// </summary>
        protected static int GetTag(
            DalroVio.Network.ConversionContext context)
        {
            return context?.GetUniqueMessageId() ?? 0;
        }

        public PBusXOutgoingMessage this[int index] => m_messages[index];

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region IEnumerable<PBusXOutgoingMessage> Members

        public IEnumerator<PBusXOutgoingMessage> GetEnumerator() => ((IEnumerable<PBusXOutgoingMessage>)m_messages).GetEnumerator();

        #endregion
    }
}
