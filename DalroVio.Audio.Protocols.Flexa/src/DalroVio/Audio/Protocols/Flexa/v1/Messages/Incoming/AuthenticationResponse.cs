/*
 * Wraps a version-1 Flexa envelope answering a login and copies the command and private event
 * ports out of its login response into plain int properties, which callers can read through the
 * login interface.
 */
using DalroVio.Audio.Protocols.Common.v1.Models.Flexa;
using DalroVio.Network.Messages;
using _Flexa = global::Flexa.Protocol;

namespace DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming
{
	public class AuthenticationResponse : BaseIncomingMessage, IProvidePrivateCommunicationMessage, IExecuteLogin
	{
		public int PrivateEventPort { get; set; }
		public int CommandPort { get; set; }

		public AuthenticationResponse(_Flexa.Envelope envelope) : base(FlexaVersion.V1, envelope)
		{
			// When the envelope has no content, both ports stay at their default of 0.
			if (Content is null) return;

			// A zero port in the response leaves the property at 0.
			if (Content!.payload.specialAction.loginResponse.commandsPort != 0)
			{
				CommandPort = (int)Content.payload.specialAction.loginResponse.commandsPort;
			}

			if (Content!.payload.specialAction.loginResponse.eventsPort != 0)
			{
				PrivateEventPort = (int)Content.payload.specialAction.loginResponse.eventsPort;
			}
		}
	}
}
