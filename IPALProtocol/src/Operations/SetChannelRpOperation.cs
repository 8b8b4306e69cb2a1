using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a channel Rp set request; the refusal flag is its only state and cannot change
    /// after construction.
    /// </summary>
    public class SetChannelRpOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetChannelRpOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetChannelRpOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
