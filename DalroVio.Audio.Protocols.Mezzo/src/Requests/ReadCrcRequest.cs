/*
 * Defines a meter-marked outgoing message with no behaviour of its own. Both constructors pass
 * their arguments straight to the matching `BaseOutgoingMessage` constructor.
 */
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network;
using DalroVio.Network.Interfaces;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Inherits from <see cref="BaseOutgoingMessage"/> and implements IMeterMessage.
    /// </summary>
    public class ReadCrcRequest : BaseOutgoingMessage, IMeterMessage
    {
        public ReadCrcRequest(string destinationId, byte messageId, int priority, int maxRetries)
            : base(destinationId, messageId, priority, maxRetries)
        {
        }
        /// <summary>
        /// Callers supply the read collections directly; params allows passing zero or more of
        /// them.
        /// </summary>
        public ReadCrcRequest(int? tag, params BaseRCPAdvParametersCollection[] collection)
            : base(tag, collection)
        {
        }
    }
}
