namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Represents the status of a device channel.
	/// </summary>
	public class ChannelStatus
	{
		/// <summary>
		/// Gets the output attenuation value of the device channel.
		/// This contains discrete, predefined values.
		/// </summary>
		public double OutputAttenuation { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the device channel is muted.
		/// </summary>
		public bool IsMuted { get; private set; }

		/// <summary>
		/// Gets the protection type of the device channel.
		/// </summary>
		public ProtectionType Protection { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the audio signal is present on the channel.
		/// </summary>
		public bool IsSignalPresent { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelStatus"/> class.
		/// </summary>
		public ChannelStatus(double attenuation, bool muted, ProtectionType protection, bool singalPresent)
		{
			// Attenuation is stored as received and is expected to be one of the predefined
			// discrete values.
			OutputAttenuation = attenuation;
			IsMuted = muted;
			Protection = protection;
			IsSignalPresent = singalPresent;
		}
	}
}
