/*
 * Describes a CRC read for one channel's input equalizer, with an optional filter id and layer
 * kept as read-only properties.
 */
#region Using Directives

using DalroVio.Audio.Common.KDSP;

#endregion Using Directives

namespace DalroVio.Audio.Common.Commands.InputEqualizer
{
	/// <summary>
	/// Reads the input equalizer CRC of one channel.
	/// </summary>
	public class GetCRC : BaseInputEqualizerCommand
	{
        public uint FilterId { get; private set; }

        public int Layer { get; private set; }

        /// <summary>
        /// Leaves FilterId and Layer at 0.
        /// </summary>
        public GetCRC(DSPChannelIdentifier channel) : base(channel)
		{
		}

        public GetCRC(DSPChannelIdentifier channel, uint filterId, int layer) : base(channel)
		{
			FilterId = filterId;
			Layer = layer;
		}
	}
}
