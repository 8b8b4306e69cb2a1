using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel energy-save activation time set request; it records only whether the
    /// amplifier refused it, fixed at construction.
    /// </summary>
    public class SetChannelEnergySaveActivationTimeOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelEnergySaveActivationTimeOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelEnergySaveActivationTimeOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
