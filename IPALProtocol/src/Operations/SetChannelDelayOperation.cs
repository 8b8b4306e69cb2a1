using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel delay set request; it holds only whether the amplifier refused the
    /// change, and that flag is fixed once constructed.
    /// </summary>
    public class SetChannelDelayOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelDelayOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelDelayOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
