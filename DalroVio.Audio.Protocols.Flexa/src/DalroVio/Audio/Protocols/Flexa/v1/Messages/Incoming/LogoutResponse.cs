/*
 * Wraps a version-1 Flexa envelope answering a logout, tagged with the logout interface and
 * carrying no data of its own.
 */
using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using DalroVio.Network.Messages;
using _Flexa = global::Flexa.Protocol;


namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	public class LogoutResponse : BaseIncomingMessage, IExecuteLogout
	{
		public LogoutResponse(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{
		}
	}
}
