/*
 * Wraps a version-1 Flexa envelope as an event, adding no state and exposing it through both the
 * Flexa and the network event interfaces.
 */
using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using _Flexa = global::Flexa.Protocol;


namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	public class EventMessage : BaseIncomingMessage, DalroVio.Audio.Protocols.Flexa.Messages.Incoming.IEventMessage, DalroVio.Network.Messages.IEventMessage
	{
		public EventMessage(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{

		}

	}
}
