using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a limiter enable set request; it records only whether the amplifier refused the
    /// change, set once at construction.
    /// </summary>
    public class SetLimiterEnabledOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetLimiterEnabledOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetLimiterEnabledOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
