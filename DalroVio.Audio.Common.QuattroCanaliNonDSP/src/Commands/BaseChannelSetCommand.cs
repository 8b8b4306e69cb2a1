namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands
{
    /// <summary>
    /// Base abstract class of command that set a value on a particular channel. 
    /// It's type is Volatile because the change must not be stored in configuration after reset.
    /// </summary>
    public abstract class BaseChannelSetCommand : BaseVolatileSetCommand
    {
        readonly int m_channel;

        public int Channel => m_channel;

        /// <summary>
        /// The channel suffix keeps the ids of the same command on different channels distinct, for
        /// example "SetMuteCommand-ch2".
        /// </summary>
        public override string CommandId => base.CommandId + "-ch" + Channel;

        protected BaseChannelSetCommand(int channelIdx)
        {
            this.m_channel = channelIdx;
        }
    }
}
