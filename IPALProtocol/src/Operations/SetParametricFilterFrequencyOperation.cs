using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a parametric filter frequency set request; it records only whether the amplifier
    /// refused it, fixed at construction.
    /// </summary>
    public class SetParametricFilterFrequencyOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetParametricFilterFrequencyOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetParametricFilterFrequencyOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
