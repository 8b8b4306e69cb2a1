namespace DalroVio.Audio
{
	/// <summary>
	/// One-based channel of a device, as the device families address it: channel n is the value n
	/// (the channel at index i is (ChannelIdentifier)(i + 1)), and 0 addresses no single channel.
	/// The families name the same channels in their own words, so those names are aliases.
	/// </summary>
	public enum ChannelIdentifier : byte
	{
		/// <summary>
		/// Not a channel: what belongs to the whole module or device.
		/// </summary>
		NONE = 0,
		MAIN = NONE,

		Channel1 = 1,
		Channel2 = 2,
		Channel3 = 3,
		Channel4 = 4,
		Channel5 = 5,
		Channel6 = 6,
		Channel7 = 7,
		Channel8 = 8,

		A = Channel1,
		ChannelA = Channel1,
		Left = Channel1,
		One = Channel1,
		Ch1 = Channel1,

		B = Channel2,
		ChannelB = Channel2,
		Right = Channel2,

		/// <summary>
		/// The low-frequency channel after Left and Right.
		/// </summary>
		Subwoofer = Channel3
	}
}
