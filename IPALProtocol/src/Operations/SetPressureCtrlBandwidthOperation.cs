using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a pressure control bandwidth set request; it records only whether the amplifier
    /// refused it, set once at construction.
    /// </summary>
    public class SetPressureCtrlBandwidthOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPressureCtrlBandwidthOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPressureCtrlBandwidthOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
