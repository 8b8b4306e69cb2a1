using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a parametric filter enable set request; the refusal flag is its only state, fixed
    /// once constructed.
    /// </summary>
    public class SetParametricFilterEnabledOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetParametricFilterEnabledOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetParametricFilterEnabledOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
