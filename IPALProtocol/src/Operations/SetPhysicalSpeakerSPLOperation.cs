using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker SPL set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetPhysicalSpeakerSPLOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerSPLOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerSPLOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
