using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker RoMedium set request; it records only whether the amplifier
    /// refused the change, set once at construction.
    /// </summary>
    public class SetPhysicalSpeakerRoMediumOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerRoMediumOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerRoMediumOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
