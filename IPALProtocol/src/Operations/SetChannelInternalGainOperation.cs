using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel internal gain set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetChannelInternalGainOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelInternalGainOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelInternalGainOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
