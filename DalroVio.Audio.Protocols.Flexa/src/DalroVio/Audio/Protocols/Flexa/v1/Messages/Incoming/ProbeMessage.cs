/*
 * Internal wrapper for a version-1 Flexa probe envelope, marked with the interface for messages
 * over another socket and holding no fields of its own.
 */
using _Flexa = global::Flexa.Protocol;

using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using DalroVio.Network.Messages;


namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	internal class ProbeMessage : BaseIncomingMessage, IMessageOverOtherSocket
	{
		public ProbeMessage(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{
		}
	}
}
