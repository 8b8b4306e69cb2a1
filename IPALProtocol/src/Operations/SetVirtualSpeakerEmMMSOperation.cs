using DalroVio.Entities;

namespace IPALProtocol.Operations
{
    /// <summary>
    /// Result of a virtual speaker EmMMS set request; it records only whether the amplifier refused
    /// it, set once at construction.
    /// </summary>
    public class SetVirtualSpeakerEmMMSOperation : Operation
    {
        /// <summary>
		/// Gets the amplifier nack.
		/// </summary>
		/// <value>The amplifier nack.</value>
		public bool Nack { get; private set; }

        /// <summary>
		/// Initializes a new instance of the <see cref="SetVirtualSpeakerEmMMSOperation"/> class.
		/// </summary>
		/// <param name="nack">Nack.</param>
		public SetVirtualSpeakerEmMMSOperation(bool nack)
			:base()
		{
			Nack = nack;
		}
    }
}
