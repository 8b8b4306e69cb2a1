using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a physical speaker EmMMS set request; it records only whether the amplifier
    /// refused it, set once at construction.
    /// </summary>
    public class SetPhysicalSpeakerEmMMSOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetPhysicalSpeakerEmMMSOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetPhysicalSpeakerEmMMSOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
