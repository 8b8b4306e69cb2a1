using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel energy-save threshold set request; the refusal flag is the only state
    /// and cannot change after construction.
    /// </summary>
    public class SetChannelEnergySaveThresholdOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelEnergySaveThresholdOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelEnergySaveThresholdOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
