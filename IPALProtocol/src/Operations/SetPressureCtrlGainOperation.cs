using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a pressure control gain set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetPressureCtrlGainOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPressureCtrlGainOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPressureCtrlGainOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
