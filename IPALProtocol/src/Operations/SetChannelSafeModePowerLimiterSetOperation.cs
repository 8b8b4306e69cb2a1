using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel safe-mode power limiter set request; the refusal flag is its only state,
    /// fixed once constructed.
    /// </summary>
    public class SetChannelSafeModePowerLimiterSetOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelSafeModePowerLimiterSetOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelSafeModePowerLimiterSetOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
