using DalroVio.Entities;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Network
{
    /// <summary>
    /// A device protocol: finds its frames in the bytes received on a link, turns them into
    /// messages, turns commands into the messages that carry them and answers into operations.
    /// </summary>
    public interface IProtocolHandler
    {
        string Name { get; }

        int Version { get; }

        /// <summary>
        /// True when the protocol runs over the links of this manager.
        /// </summary>
        bool Supports(LinkManager manager);

        /// <summary>
        /// The messages that carry the command to the device (none when the protocol cannot).
        /// </summary>
        IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command);

        /// <summary>
        /// The operations an incoming message means; outgoingMessage is the request it answers,
        /// or null.
        /// </summary>
        IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage);

        IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries);

        ConversionContext CreateConversionContext(RemoteEntity entity);

        /// <summary>
        /// The message that asks one known device to answer on the links of the manager (null when
        /// the protocol has none for them).
        /// </summary>
        OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager);

        /// <summary>
        /// The messages broadcast on the links of the manager to find devices.
        /// </summary>
        OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager);

        /// <summary>
        /// The message that checks a connected device still answers (null when the protocol has
        /// none for the manager).
        /// </summary>
        OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager);

        /// <summary>
        /// The frames of this protocol in count bytes of buffer from offset (null or empty when
        /// there are none).
        /// </summary>
        HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count);

        /// <summary>
        /// The message a frame found by Slice holds (null when it holds none).
        /// </summary>
        IncomingMessage Translate(Link link, HandleableEntry entry);
    }
}
