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
        public GetCRC(DSPChannelIdentifier channel) : base(channel)
		{
		}
	}
}
