using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a pressure-impedance control added Re set request; its only state is the refusal
    /// flag, fixed once constructed.
    /// </summary>
    public class SetPressureImpedanceCtrlAddedReOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPressureImpedanceCtrlAddedReOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPressureImpedanceCtrlAddedReOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
