/*
 * Sets an output attenuation on one channel. As with SetChannelMute, only the channel goes into
 * CommandId; the attenuation value does not.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
	public class SetChannelOutputAttenuation : Command
	{
		public ChannelIdentifier Channel { get; private set; }
		public Double OutputAttenuation { get; private set; }

		public override String CommandId { get { return base.CommandId + Channel.ToString(); } }

		public SetChannelOutputAttenuation(ChannelIdentifier channel, Double outputAttenuation)
		{
			Channel = channel;
			OutputAttenuation = outputAttenuation;
		}
	}
}
