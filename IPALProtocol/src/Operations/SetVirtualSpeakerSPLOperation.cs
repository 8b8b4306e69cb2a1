using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a virtual speaker SPL set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetVirtualSpeakerSPLOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetVirtualSpeakerSPLOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetVirtualSpeakerSPLOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
