using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a virtual speaker EmCMS set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetVirtualSpeakerEmCMSOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetVirtualSpeakerEmCMSOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetVirtualSpeakerEmCMSOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
