using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker ElLCES set request; it records only whether the amplifier
    /// refused it, set once at construction.
    /// </summary>
    public class SetPhysicalSpeakerElLCESOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerElLCESOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerElLCESOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
