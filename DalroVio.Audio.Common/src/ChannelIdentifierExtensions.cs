using DalroVio.Audio.Common.KDSP;
using System;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Provides utility extensions for the <see cref="ChannelIdentifier"/> enum.
	/// </summary>
	public static class ChannelIdentifierExtensions
	{
		/// <summary>
		/// Converts a <see cref="ChannelIdentifier"/> to its equivalent <see cref="DSPChannelIdentifier"/>.
		/// </summary>
		/// <param name="channel">The channel to convert.</param>
		/// <returns>The <see cref="DSPChannelIdentifier"/> equivalent to the input channel.</returns>
		public static DSPChannelIdentifier AsDSPChannel(this ChannelIdentifier channel)
		{
			// DSPChannelIdentifier is 0-based. If the identifier is available, subtracting 1 will give the respective index in DSPChannelIdentifier
			if (channel > 0)
				return (DSPChannelIdentifier)(byte)(channel - 1);
			else
				throw new NotSupportedException("The value " + channel.ToString() + " has no matching " + typeof(DSPChannelIdentifier).Name);
		}

		/// <summary>
		/// Converts a <see cref="DSPChannelIdentifier"/> to its equivalent <see cref="ChannelIdentifier"/>.
		/// </summary>
		/// <param name="channel">The channel to convert.</param>
		/// <returns>The <see cref="ChannelIdentifier"/> equivalent to the input channel.</returns>
		public static ChannelIdentifier AsChannel(this DSPChannelIdentifier channel)
		{
			// Only DSP channels 0 to 7 map to a channel, which becomes 1 to 8 after adding 1. For
			// example, DSP channel 2 becomes channel 3.
			if ((byte)channel <= 7)
				return (ChannelIdentifier)(byte)((byte)channel + 1);
			else
				throw new NotSupportedException("The value " + channel.ToString() + " has no matching " + typeof(ChannelIdentifier).Name);
		}
	}
}
