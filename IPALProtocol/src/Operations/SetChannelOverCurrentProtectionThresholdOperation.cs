using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel over-current protection threshold set request; its only state is the
    /// refusal flag, fixed once constructed.
    /// </summary>
    public class SetChannelOverCurrentProtectionThresholdOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelOverCurrentProtectionThresholdOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelOverCurrentProtectionThresholdOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
