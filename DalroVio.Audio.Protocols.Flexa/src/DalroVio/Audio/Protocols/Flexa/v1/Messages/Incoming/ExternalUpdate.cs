/*
 * Wraps a version-1 Flexa envelope as an external update; all parsing is left to the base class.
 */
using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using DalroVio.Network.Messages;
using _Flexa = global::Flexa.Protocol;


namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	public class ExternalUpdate : BaseIncomingMessage, IExternalUpdate
	{
		public ExternalUpdate(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{

		}
	}
}
