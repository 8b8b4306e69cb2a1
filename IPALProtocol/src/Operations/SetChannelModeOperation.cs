using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel mode set request; it records only whether the amplifier refused the
    /// change, fixed at construction.
    /// </summary>
    public class SetChannelModeOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelModeOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelModeOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
