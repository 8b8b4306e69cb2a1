using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a limiter gain set request; the refusal flag is the only state and cannot change
    /// after construction.
    /// </summary>
    public class SetLimiterGainOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetLimiterGainOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetLimiterGainOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
