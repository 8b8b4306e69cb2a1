using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a pressure-impedance control bandwidth set request; it records only whether the
    /// amplifier refused it, fixed at construction.
    /// </summary>
    public class SetPressureImpedanceCtrlBandwidthOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPressureImpedanceCtrlBandwidthOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPressureImpedanceCtrlBandwidthOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
