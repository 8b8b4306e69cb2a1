/*
 * Wraps a version-1 Flexa envelope as a plain response, with no marker interface or fields of its
 * own.
 */
using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using _Flexa = global::Flexa.Protocol;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	public class IncomingResponse : BaseIncomingMessage
	{
		public IncomingResponse(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{

		}
	}
}
