/*
 * An immutable command that sets one channel's mute flag. The channel identifier goes into
 * CommandId, while the mute value does not.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    public class SetChannelMute : Command
    {
        private readonly ChannelIdentifier m_Channel;
        private readonly Boolean m_Mute;

        public Boolean Mute { get { return m_Mute; } }
        public ChannelIdentifier Channel { get { return m_Channel; } }
        /// <summary>
        /// Relies on ChannelIdentifier.ToString to tell channels apart. Commands for the same
        /// channel with opposite mute values therefore get equal ids.
        /// </summary>
        public override String CommandId { get { return (base.CommandId + m_Channel.ToString()); } }

        public SetChannelMute(ChannelIdentifier channel, Boolean mute)
        {
            m_Channel = channel;
            m_Mute = mute;
        }
    }
}
