using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.Messages;
using Flexa.Protocol;

namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Common part of the Flexa protocol handlers. Flexa devices talk protobuf envelopes over
    /// ZeroMQ links; each version slices, translates and converts its own messages.
    /// ClientId names this program to the devices: it is stamped on every request, so an envelope
    /// carrying another client id is an update made by someone else.
    /// </summary>
    public abstract class FlexaProtocolHandlerBase : IProtocolHandler
    {
        public static string ClientId { get; } = $"{Environment.MachineName}-{Guid.NewGuid():N}";

        public abstract string Name { get; }

        public abstract int Version { get; }

        public virtual bool Supports(LinkManager manager)
        {
            return manager is ZmqLinkManager;
        }

        public virtual ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new FlexaConversionContext(entity, ClientId);
        }

        public abstract IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command);

        /// <summary>
        /// Replies that no version handles itself: a valid one accepts the command, an invalid one
        /// rejects it.
        /// </summary>
        public virtual IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            if (incomingMessage == null)
                yield break;

            if (incomingMessage.IsValid)
                yield return new ReportAccept();
            else
                yield return new ReportReject($"Invalid reply {incomingMessage.GetMessageShortDescription()}");
        }

        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries == null)
                return Enumerable.Empty<Operation>();
            return entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage)).ToList();
        }

        /// <summary>
        /// Flexa devices are not looked for by broadcast: they announce themselves on the events
        /// socket, and a known device is asked through its probe.
        /// </summary>
        public virtual OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager)
        {
            return Array.Empty<OutgoingMessage>();
        }

        public virtual OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            return Supports(manager) ? GetProbeMessage(entity, manager) : null;
        }

        public abstract OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager);

        public abstract HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count);

        public abstract IncomingMessage Translate(Link link, HandleableEntry entry);

        /// <summary>
        /// Network-audio information read from a reply envelope.
        /// </summary>
        protected abstract IEnumerable<Operation> OnRead(Envelope sourcesEnvelope);

        protected abstract IEnumerable<OutgoingMessage> OnGetListPlay(FlexaConversionContext context, Command command);

        protected abstract IEnumerable<OutgoingMessage> OnGetValue(FlexaConversionContext context, Command command);

        protected abstract IEnumerable<OutgoingMessage> OnGetValues(FlexaConversionContext context, Command command);

        protected abstract IEnumerable<OutgoingMessage> OnKeepalive(FlexaConversionContext context, Command command);

        protected abstract IEnumerable<OutgoingMessage> OnSetValue(FlexaConversionContext context, Command command);
    }
}
