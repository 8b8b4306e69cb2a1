/*
 * Maps the per-preset output side of DSP memory: whole output channels with their equalizer,
 * limiter, FIR and tap regions, the pre-output equalizer and FIR, input routing and the user area.
 * Each class chains to PresetArea for the preset's base, calls CalculateStart while the parent's
 * offset is still in place, then sets its own offset and byte size. Output channels repeat every
 * 0x2800 bytes; inside one, the 24-byte equalizer data at 0x400 ends at 0x418 where the FIR header
 * starts, and taps begin at 0x440 in 0x400-byte portions. DebugAddress alone bypasses PresetArea
 * and uses a fixed address.
 */
using DalroVio.Audio.Common.KDSP;

namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
	public class OutputChannelStruct : PresetArea
	{
		private const int OUTPUT_CHANNEL_OFFSET = 0;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;

		private uint m_channelId;

		public uint ChannelId { get { return m_channelId; } }

		public OutputChannelStruct(
			uint channelId,
			PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			m_channelId = channelId;
			// Channels are 0x2800 bytes apart, so channel 2 starts 0x5000 past the preset base;
			// this value goes to CalculateStart, not AddressOffset.
			uint currentStart = (channelId) * OUTPUT_CHANNEL_SIZE;
			CalculateStart(currentStart);
			AddressOffset = OUTPUT_CHANNEL_OFFSET;
			Size = 0x200;
		}
	}


	public class PreOutputEqualizerStruct : PresetArea
	{
		/// <summary>
		/// Same 0xDE00 offset as PreOutputEqualizerFiltersStruct, but only 0x200 bytes long.
		/// </summary>
		private const int PREOUTPUT_STRUCT_OFFSET = 0xDE00;
		public PreOutputEqualizerStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = PREOUTPUT_STRUCT_OFFSET;
			Size = 0x200;
		}
	}

	public class PreOutputFIRStruct : PresetArea
	{
		private const int OUTPUT_FIR_OFFSET = 0xB000;
		public PreOutputFIRStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = OUTPUT_FIR_OFFSET;
			Size = 8;
		}
	}

	/// <summary>
	/// Moves the pre-output FIR offset to 40 and does not assign Size itself.
	/// </summary>
	public class PreOutputTapsVectorAddresses : PreOutputFIRStruct
	{
		private const uint FIR_DEFINITION_OFFSET = 40;

		public PreOutputTapsVectorAddresses(
			PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = FIR_DEFINITION_OFFSET;
		}
	}

	public class PreOutputTapsPortionAddresses : PreOutputTapsVectorAddresses
	{
		private const uint tapSize = 0x4;
		private const uint OFFSET = 0;

		public PreOutputTapsPortionAddresses(
			PresetNumberEnum presetAreaId,
			uint portionNumber,
			int tapsCount) : base(presetAreaId)
		{
			CalculateStart();

			// Portions sit 0x200 bytes apart; 128 taps of 4 bytes give 512 bytes, exactly one
			// portion.
			AddressOffset = portionNumber * 0x200;
			Size = (ushort)(tapsCount * tapSize);
		}
	}

	public class PreOutputEqualizerFilter : PreOutputEqualizerStruct
	{
		private const int PREOUTPUT_FILTER_OFFSET = 32;
		public PreOutputEqualizerFilter(PresetNumberEnum presetAreaId, uint filterId) : base(presetAreaId)
		{
			CalculateStart();
			// Filters are 32 bytes apart but each spans 20 bytes, so filter 3 covers bytes 96 to
			// 115.
			AddressOffset = PREOUTPUT_FILTER_OFFSET * filterId;
			Size = 20;
		}
	}

	public class PreOutputMuteAndPolarity : PresetArea
	{
		private const int PREOUTPUT_MUTE_POLARITY_OFFSET = 0xE004;
		public PreOutputMuteAndPolarity(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = PREOUTPUT_MUTE_POLARITY_OFFSET;
			Size = 4;
		}
	}

	public class PreOutputEqualizerFiltersStruct : PresetArea
	{
		private const int PREOUTPUT_EQUALIZER_OFFSET = 0xDE00;
		public PreOutputEqualizerFiltersStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = PREOUTPUT_EQUALIZER_OFFSET;
			// 520 bytes from 0xDE00 end at 0xE008, so this span also takes in the 4-byte
			// mute-and-polarity word at 0xE004.
			Size = 520;
		}
	}

	public class InputRoutingAndProcessingStruct : PresetArea
	{
		private const int INPUT_ROUTING_OFFSET = 0xE010;
		public InputRoutingAndProcessingStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = INPUT_ROUTING_OFFSET;
			Size = 24;
		}
	}

	public class OutputEqualizerFiltersStruct : PresetArea
	{
		private const int OUTPUT_CHANNEL_OFFSET = 0;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;
		public OutputEqualizerFiltersStruct(PresetNumberEnum presetAreaId, DSPChannelIdentifier channel) : base(presetAreaId)
		{
			CalculateStart();
			// The raw enum value of channel is the index here, unlike the adjust-factor classes,
			// which use AsIndex; value 1 gives 0x2800.
			AddressOffset = (uint)(OUTPUT_CHANNEL_SIZE * (int)channel);
			Size = 0x240;
		}
	}

	public class OutputEqualizerLimitersStruct : PresetArea
	{
		private const int OUTPUT_CHANNEL_OFFSET = 0x300;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;

		public OutputEqualizerLimitersStruct(
			PresetNumberEnum presetAreaId,
			DSPChannelIdentifier channel) : base(presetAreaId)
		{
			CalculateStart();
			// Channel value 1 gives 0x300 + 0x2800 = 0x2B00; same 0x300 offset and 40-byte length
			// as LimiterStruct.
			AddressOffset = (uint)(OUTPUT_CHANNEL_OFFSET + OUTPUT_CHANNEL_SIZE * (int)channel);
			Size = 40;
		}
	}

	public class OutputEqualizerDataStruct : PresetArea
	{
		private const int OUTPUT_CHANNEL_OFFSET = 0x400;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;

		public OutputEqualizerDataStruct(
			PresetNumberEnum presetAreaId,
			DSPChannelIdentifier channel) : base(presetAreaId)
		{
			CalculateStart();
			// 24 bytes from 0x400 end at 0x418, where OutputFIRStruct's 8-byte header begins.
			AddressOffset = (uint)(OUTPUT_CHANNEL_OFFSET + OUTPUT_CHANNEL_SIZE * (int)channel);
			Size = 24;
		}
	}

	public class UserAreaStruct : PresetArea
	{
		private const int USER_AREA_OFFSET = 0xA000;

		public UserAreaStruct(PresetNumberEnum presetAreaId) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = USER_AREA_OFFSET;
			// 133 bytes from 0xA000 end at 0xA085, the same span as the channel, preset and
			// output-EQ locking areas together (6 + 8 + 119 bytes).
			Size = 133;
		}
	}

	public class OutputFIRStruct : PresetArea
	{
		private const int OUTPUT_FIR_OFFSET = 0x418;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;

		public OutputFIRStruct(
			PresetNumberEnum presetAreaId,
			DSPChannelIdentifier channel) : base(presetAreaId)
		{
			CalculateStart();
			AddressOffset = (uint)(OUTPUT_FIR_OFFSET + OUTPUT_CHANNEL_SIZE * (int)channel);
			Size = 8;
		}
	}

	public class OutputTapsStruct : PresetArea
	{
		private const int TAPS_OFFSET = 0x440;
		private const int FIR_SIZE = 0x400;
		private const int OUTPUT_CHANNEL_SIZE = 0x2800;

		public OutputTapsStruct(
			PresetNumberEnum presetAreaId,
			DSPChannelIdentifier channel,
			uint tapsPortion,
			ushort size) : base(presetAreaId)
		{
			CalculateStart();
			// Portion 1 of channel value 1 gives 0x440 + 0x400 + 0x2800 = 0x2E40; the caller's
			// size sets how many bytes are covered.
			AddressOffset = (uint)(TAPS_OFFSET + FIR_SIZE * tapsPortion + OUTPUT_CHANNEL_SIZE * (int)channel);
			Size = size;
		}
	}

	public class LimiterStruct : OutputChannelStruct
	{
		private const int LIMITER_STRUCT_OFFSET = 0x300;
		/// <summary>
		/// Always targets the current preset; the channel base comes from OutputChannelStruct as
		/// channelId × 0x2800.
		/// </summary>
		public LimiterStruct(uint channelId) : base(channelId, PresetNumberEnum.PresetCurrent)
		{
			CalculateStart();
			AddressOffset = LIMITER_STRUCT_OFFSET;
			Size = 40;
		}
	}

	public class DebugAddress : MemoryArea
	{
		private const uint MAINBASE_START = 0x04830440;
		/// <summary>
		/// Fixed address and 128-byte length, independent of any preset.
		/// </summary>
		public DebugAddress() : base(0, 0, 0)
		{
			StartAddress = MAINBASE_START;
			AddressOffset = 0x0;
			Size = 128;
		}
	}
}
