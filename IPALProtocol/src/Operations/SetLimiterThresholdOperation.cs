using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a limiter threshold set request; it records only whether the amplifier refused it,
    /// set once at construction.
    /// </summary>
    public class SetLimiterThresholdOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetLimiterThresholdOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetLimiterThresholdOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
