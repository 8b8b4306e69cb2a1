using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel gate hold time set request; the refusal flag is the only state and is
    /// fixed at construction.
    /// </summary>
    public class SetChannelGateHoldTimeOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelGateHoldTimeOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelGateHoldTimeOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
