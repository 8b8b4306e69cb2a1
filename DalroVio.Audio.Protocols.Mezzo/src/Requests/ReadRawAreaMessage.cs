/*
 * Generic read message whose content is chosen wholly by the caller, through routing values or a
 * list of read collections.
 */
using DalroVio.Audio.Common;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Message to read collections of memory area
    /// </summary>
    public class ReadRawAreaMessage : BaseOutgoingMessage
    {
        #region Constructors
        public ReadRawAreaMessage(string destinationId, byte messageId, int priority, int maxRetries) : base(destinationId, messageId, priority, maxRetries)
        {
        }

        /// <summary>
        /// With params, callers may pass any number of collections.
        /// </summary>
        public ReadRawAreaMessage(int? tag, params BaseRCPAdvParametersCollection[] collection) : base(tag, collection)
        {
        }
        #endregion
    }
}
