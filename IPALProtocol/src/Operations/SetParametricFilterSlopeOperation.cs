using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a parametric filter slope set request; the refusal flag is the only state and
    /// cannot change after construction.
    /// </summary>
    public class SetParametricFilterSlopeOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetParametricFilterSlopeOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetParametricFilterSlopeOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
