namespace IPALProtocol.Commands
{
    using IPALProtocol.Interfaces;
    using IPALCommon.ProtocolData;

    /// <summary>
    /// Base command to get a value from any Channel.
    /// </summary>
    public abstract class GetDSPParamChannelCommand : GetDSPParamCommand
    {
        /// <summary>
        /// The channel enum value is cast to its byte code, which is then passed to the base.
        /// </summary>
        protected GetDSPParamChannelCommand(IPALParameters.Channel protocolType)
            : base((byte)protocolType)
        {
        }

        /// <summary>
        /// Overridden so the visitor receives this more specific static type and can pick a channel
        /// overload.
        /// </summary>
        public override object Accept(CommandVisitor visitor, object par)
        {
            return visitor.Visit(this, par);
        }
    }
}
