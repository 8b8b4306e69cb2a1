using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a parametric filter Q set request; it records only whether the amplifier refused
    /// it, set once at construction.
    /// </summary>
    public class SetParametricFilterQOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetParametricFilterQOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetParametricFilterQOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
