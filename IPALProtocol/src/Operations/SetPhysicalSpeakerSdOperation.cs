using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker Sd set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetPhysicalSpeakerSdOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerSdOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerSdOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
