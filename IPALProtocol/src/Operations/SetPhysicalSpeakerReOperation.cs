using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker Re set request; the refusal flag is the only state and cannot
    /// change after construction.
    /// </summary>
    public class SetPhysicalSpeakerReOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerReOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerReOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
