using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker ElRe set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetPhysicalSpeakerElReOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerElReOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerElReOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
