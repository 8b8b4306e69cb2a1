using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker sound speed set request; it records only whether the amplifier
    /// refused the change, fixed at construction.
    /// </summary>
    public class SetPhysicalSpeakerSoundSpeedOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerSoundSpeedOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerSoundSpeedOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
