namespace DalroVio.Audio.Common;

/// <summary>
/// This class contains the same values defined in the Address Table
/// </summary>
public static class AddressTable {
    #region Constants

    /// <summary>
    /// DSP-INPUT-EQ section start address
    /// </summary>
    public const uint INPUT_EQ_START = 0x03000000;

    /// <summary>
    /// DSP-INPUT-EQ section end address
    /// </summary>
    public const uint INPUT_EQ_END = 0x0302ffff;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_START = 0x03000000;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_END = 0x0300003F;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-TYPE section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_TYPE_START = 0x03000000;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-TYPE section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_TYPE_END = 0x03000003;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FREQ1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FREQ1_START = 0x03000008;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FREQ1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FREQ1_END = 0x0300000B;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-GAIN1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_GAIN1_START = 0x0300000C;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-GAIN1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_GAIN1_END = 0x0300000F;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-SLOPE1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_SLOPE1_START = 0x03000010;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-SLOPE1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_SLOPE1_END = 0x03000013;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FREQ2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FREQ2_START = 0x03000014;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FREQ2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FREQ2_END = 0x03000017;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-GAIN2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_GAIN2_START = 0x03000018;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-GAIN2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_GAIN2_END = 0x0300001B;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-SLOPE2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_SLOPE2_START = 0x0300001C;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-SLOPE2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_SLOPE2_END = 0x0300001F;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FLAG section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FLAG_START = 0x03000020;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTER-0-FLAG section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTER_0_FLAG_END = 0x03000023;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTERS section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTERS_START = 0x03000000;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-FILTERS section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_FILTERS_END = 0x03003fff;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTERS section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTERS_START = 0x03010000;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTERS section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTERS_END = 0x03013fff;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_START = 0x03010000;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_END = 0x0301003F;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-TYPE section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_TYPE_START = 0x03010000;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-TYPE section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_TYPE_END = 0x03010003;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FREQ1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FREQ1_START = 0x03010008;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FREQ1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FREQ1_END = 0x0301000B;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-GAIN1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_GAIN1_START = 0x0301000C;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-GAIN1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_GAIN1_END = 0x0301000F;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-SLOPE1 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_SLOPE1_START = 0x03010010;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-SLOPE1 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_SLOPE1_END = 0x03010013;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FREQ2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FREQ2_START = 0x03010014;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FREQ2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FREQ2_END = 0x03010017;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-GAIN2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_GAIN2_START = 0x03010018;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-GAIN2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_GAIN2_END = 0x0301001B;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-SLOPE2 section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_SLOPE2_START = 0x0301001C;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-SLOPE2 section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_SLOPE2_END = 0x0301001F;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FLAG section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FLAG_START = 0x03010020;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-FILTER-0-FLAG section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_FILTER_0_FLAG_END = 0x03010023;

    /// <summary>
    /// Size of an input equalizer filter (36 bytes)
    /// </summary>
    public const ushort INPUT_EQ_FILTER_EFFECTIVE_SIZE = 0x24;

    /// <summary>
    /// DSP-INPUT-EQ-DELAYS section start address
    /// </summary>
    public const uint INPUT_EQ_DELAYS_START = 0x03400000;

    /// <summary>
    /// DSP-INPUT-EQ-DELAYS section end address
    /// </summary>
    public const uint INPUT_EQ_DELAYS_END = 0x0340100f;

    /// <summary>
    /// DSP-INPUT-EQ-DELAY-0 section start address
    /// </summary>
    public const uint INPUT_EQ_DELAY_0_START = 0x03400000;

    /// <summary>
    /// DSP-INPUT-EQ-DELAY-0 section end address
    /// </summary>
    public const uint INPUT_EQ_DELAY_0_END = 0x0340000f;

    /// <summary>
    /// DSP-INPUT-EQ-DELAY-1 section start address
    /// </summary>
    public const uint INPUT_EQ_DELAY_1_START = 0x03401000;

    /// <summary>
    /// DSP-INPUT-EQ-DELAY-1 section end address
    /// </summary>
    public const uint INPUT_EQ_DELAY_1_END = 0x0340100f;

    /// <summary>
    /// DSP-INPUT-EQ-GAINS section start address
    /// </summary>
    public const uint INPUT_EQ_GAINS_START = 0x03400100;

    /// <summary>
    /// DSP-INPUT-EQ-GAINS section end address
    /// </summary>
    public const uint INPUT_EQ_GAINS_END = 0x0340110f;

    /// <summary>
    /// DSP-INPUT-EQ-GAIN-0 section start address
    /// </summary>
    public const uint INPUT_EQ_GAIN_0_START = 0x03400100;

    /// <summary>
    /// DSP-INPUT-EQ-GAIN-0 section end address
    /// </summary>
    public const uint INPUT_EQ_GAIN_0_END = 0x0340010f;

    /// <summary>
    /// DSP-INPUT-EQ-GAIN-1 section start address
    /// </summary>
    public const uint INPUT_EQ_GAIN_1_START = 0x03401100;

    /// <summary>
    /// DSP-INPUT-EQ-GAIN-1 section end address
    /// </summary>
    public const uint INPUT_EQ_GAIN_1_END = 0x0340110f;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-ENABLED section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_ENABLED_BITMASK_START = 0x03800000;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-ENABLED section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_ENABLED_BITMASK_END = 0x0380007F;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-LAYERS-MODES section start address
    /// </summary>
    public const uint INPUT_EQ_CH1_LAYERS_MODES_START = 0x03e00000;

    /// <summary>
    /// DSP-INPUT-EQ-CH1-LAYERS-MODES section size
    /// </summary>
    private const uint LAYER_MODE_SIZE = sizeof(byte);

    /// <summary>
    /// DSP-INPUT-EQ-CH1-LAYERS-MODES section end address
    /// </summary>
    public const uint INPUT_EQ_CH1_LAYERS_MODES_END = INPUT_EQ_CH1_LAYERS_MODES_START + 3 * LAYER_MODE_SIZE - 1;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-ENABLED section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_ENABLED_BITMASK_START = 0x03804000;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-ENABLED section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_ENABLED_BITMASK_END = 0x0380407f;
    /// <summary>
    /// 32 bytes is 256 bits, one enable bit per filter, while the full enabled section spans 0x80
    /// bytes.
    /// </summary>
    public const ushort INPUT_EQ_ENABLED_BITMASK_SIZE = 0x20;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-LAYERS-MODES section start address
    /// </summary>
    public const uint INPUT_EQ_CH2_LAYERS_MODES_START = INPUT_EQ_CH1_LAYERS_MODES_START + 3 * LAYER_MODE_SIZE;

    /// <summary>
    /// DSP-INPUT-EQ-CH2-LAYERS-MODES section end address
    /// </summary>
    public const uint INPUT_EQ_CH2_LAYERS_MODES_END = INPUT_EQ_CH2_LAYERS_MODES_START + 3 * LAYER_MODE_SIZE - 1;

    /// <summary>
    /// USER-MEMORY-AREA section start address
    /// </summary>
    public const uint USER_MEMORY_AREA_START = INPUT_EQ_CH2_LAYERS_MODES_END + 1;

    /// <summary>
    /// USER-MEMORY-AREA section end address
    /// </summary>
    public const uint USER_MEMORY_AREA_END = 0x03e03e7f;
    /// <summary>
    /// Each load impedance array holds 0x80 items of 4 bytes, 0x200 bytes in all, although each
    /// address range reserves 0x800 bytes.
    /// </summary>
    public const uint LOAD_IMP_CH1_FREQ_ARRAY_START = 0x03500000;
    /// <summary>
    /// End addresses are inclusive: 0x03500000 through 0x035007ff is 0x800 bytes.
    /// </summary>
    public const uint LOAD_IMP_CH1_FREQ_ARRAY_END = 0x035007ff;
    /// <summary>
    /// Channel 2 arrays sit 0x2000 above the matching channel 1 arrays.
    /// </summary>
    public const uint LOAD_IMP_CH2_FREQ_ARRAY_START = 0x03502000;
    public const uint LOAD_IMP_CH2_FREQ_ARRAY_END = 0x035027ff;
    /// <summary>
    /// Size in bytes of one frequency item.
    /// </summary>
    public const uint LOAD_IMP_FREQ_ITEM_SIZE = 0x4;
    /// <summary>
    /// Count of items, not bytes.
    /// </summary>
    public const uint LOAD_IMP_FREQ_ARRAY_SIZE = 0x80;
    /// <summary>
    /// Module, phase and variance arrays follow the frequency array at steps of 0x800 within each
    /// channel.
    /// </summary>
    public const uint LOAD_IMP_CH1_MODULE_ARRAY_START = 0x03500800;
    public const uint LOAD_IMP_CH1_MODULE_ARRAY_END = 0x03500fff;
    public const uint LOAD_IMP_CH2_MODULE_ARRAY_START = 0x03502800;
    public const uint LOAD_IMP_CH2_MODULE_ARRAY_END = 0x03502fff;
    public const uint LOAD_IMP_MODULE_ITEM_SIZE = 0x4;
    public const uint LOAD_IMP_MODULE_ARRAY_SIZE = 0x80;
    public const uint LOAD_IMP_CH1_PHASE_ARRAY_START = 0x03501000;
    public const uint LOAD_IMP_CH1_PHASE_ARRAY_END = 0x035017ff;
    public const uint LOAD_IMP_CH2_PHASE_ARRAY_START = 0x03503000;
    public const uint LOAD_IMP_CH2_PHASE_ARRAY_END = 0x035037ff;
    public const uint LOAD_IMP_PHASE_ITEM_SIZE = 0x4;
    public const uint LOAD_IMP_PHASE_ARRAY_SIZE = 0x80;
    public const uint LOAD_IMP_CH1_VARIANCE_ARRAY_START = 0x03501800;
    public const uint LOAD_IMP_CH1_VARIANCE_ARRAY_END = 0x03501fff;
    public const uint LOAD_IMP_CH2_VARIANCE_ARRAY_START = 0x03503800;
    public const uint LOAD_IMP_CH2_VARIANCE_ARRAY_END = 0x03503fff;
    public const uint LOAD_IMP_VARIANCE_ITEM_SIZE = 0x4;
    public const uint LOAD_IMP_VARIANCE_ARRAY_SIZE = 0x80;
    /// <summary>
    /// Base of the remapped parameter area; the meter addresses below fall inside it.
    /// </summary>
    public const uint OLD_PARMETERS_REMAPPED_START = 0x03f00000;
    /// <summary>
    /// The menu lock byte is followed by the password; the whole block is 9 bytes, 0x01000000
    /// through 0x01000008.
    /// </summary>
    public const uint LOCKING_GENERAL_PARAM_START = 0x01000000;
    public const uint LOCKING_GENERAL_MENU_LOCK_START = 0x01000000;
    public const uint LOCKING_GENERAL_PASSWORD_START = 0x01000001;
    public const ushort LOCKING_GENERAL_PARAM_LEN = 0x9;
    /// <summary>
    /// Each menu lock field takes two bits, so offsets step by 2 and four fields fill one byte.
    /// </summary>
    public const int LOCKING_GENERAL_MENU_LOCK_INPUT_SEL_BIT_OFFSET = 0;
    public const int LOCKING_GENERAL_MENU_LOCK_INPUT_GAIN_BIT_OFFSET = 2;
    public const int LOCKING_GENERAL_MENU_LOCK_OUT_STAGE_BIT_OFFSET = 4;
    public const int LOCKING_GENERAL_MENU_LOCK_MISC_BIT_OFFSET = 6;
    /// <summary>
    /// Channel 2 lock data starts 0x100 above channel 1.
    /// </summary>
    public const uint LOCKING_DSP_CHANNELS_PARAM_START = 0x02000000;
    public const uint LOCKING_DSP_CHANNEL_1_MENU_LOCK_START = 0x02000000;
    public const uint LOCKING_DSP_CHANNEL_2_MENU_LOCK_START = 0x02000100;
    /// <summary>
    /// Six bytes per channel: bytes 0 to 3 hold equalizer locks, bytes 4 and 5 hold two-bit fields.
    /// </summary>
    public const ushort LOCKING_DSP_CHANNEL_MENU_LOCK_SIZE = 0x6;
    /// <summary>
    /// Start and end offsets are inclusive, covering bytes 0 through 3.
    /// </summary>
    public const int LOCKING_DSP_CHANNEL_EQ_START_OFFSET = 0;
    public const int LOCKING_DSP_CHANNEL_EQ_END_OFFSET = 3;
    public const int LOCKING_DSP_CHANNEL_LP_BYTE_OFFSET = 4;
    /// <summary>
    /// Bit positions step by 2 within a byte, so each lock state uses two bits.
    /// </summary>
    public const int LOCKING_DSP_CHANNEL_LP_BITS_POS = 0;
    public const int LOCKING_DSP_CHANNEL_HP_BYTE_OFFSET = 4;
    public const int LOCKING_DSP_CHANNEL_HP_BITS_POS = 2;
    public const int LOCKING_DSP_CHANNEL_POLARITY_BYTE_OFFSET = 4;
    public const int LOCKING_DSP_CHANNEL_POLARITY_BITS_POS = 4;
    public const int LOCKING_DSP_CHANNEL_DELAY_BYTE_OFFSET = 4;
    public const int LOCKING_DSP_CHANNEL_DELAY_BITS_POS = 6;
    public const int LOCKING_DSP_CHANNEL_GAIN_BYTE_OFFSET = 5;
    public const int LOCKING_DSP_CHANNEL_GAIN_BITS_POS = 0;
    public const int LOCKING_DSP_CHANNEL_PEAK_LIMITER_BYTE_OFFSET = 5;
    public const int LOCKING_DSP_CHANNEL_PEAK_LIMITER_BITS_POS = 2;
    public const int LOCKING_DSP_CHANNEL_POWER_LIMITER_BYTE_OFFSET = 5;
    public const int LOCKING_DSP_CHANNEL_POWER_LIMITER_BITS_POS = 4;
    public const int LOCKING_DSP_CHANNEL_DAMPING_BYTE_OFFSET = 5;
    public const int LOCKING_DSP_CHANNEL_DAMPING_BITS_POS = 6;
    /// <summary>
    /// Common lock fields use two bits each in a single byte.
    /// </summary>
    public const uint LOCKING_DSP_COMMON_PARAM_START = 0x02010000;

    public const int LOCKING_DSP_COMMON_SOURCE_SEL_BITS_POS = 0;

    public const int LOCKING_DSP_COMMON_AES3_GAIN_BITS_POS = 2;

    public const int LOCKING_DSP_COMMON_AES3_IF_NO_LINK_BITS_POS = 4;

    public const int LOCKING_DSP_COMMON_INPUT_EQ_ENABLE_BITS_POS = 6;

    /// <summary>
    /// Meter blocks span 14 bytes inclusive; channel 2 sits 0x200 above channel 1.
    /// </summary>
    public const uint DSP_METERS_CH1_START = 0x03f0026c;

    public const uint DSP_METERS_CH1_END = 0x03f00279;

    public const uint DSP_METERS_CH2_START = 0x03f0046c;

    public const uint DSP_METERS_CH2_END = 0x03f00479;

    /// <summary>
    /// Offsets are relative to the meter block start, for example power at 0x03f0026c + 0xa =
    /// 0x03f00276.
    /// </summary>
    public const uint DSP_METERS_GAIN_RED_OFFSET = 0x0;

    public const uint DSP_METERS_POWER_OFFSET = 0xa;

    public const uint DSP_METERS_HEADROOM_OFFSET = 0xc;

    /// <summary>
    /// DEBUG section start address
    /// </summary>
    public const uint DEBUG_SECTION_START = 0x00000000;

    /// <summary>
    /// DEBUG section end address
    /// </summary>
    public const uint DEBUG_SECTION_END = 0xffffffff;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_PARAMETERS_START = 0x03400200;

    /// <summary>
    /// Three 4-byte fields without the sample rate: 0x03400200 + 12 - 1 = 0x0340020b.
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_PARAMETERS_LEGACY_END = 0x03400200 + 4 * 3 - 1;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS section end address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_PARAMETERS_END = 0x03400200 + 4 * 4 - 1;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS::ENABLE section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_ENABLE = 0x03400200;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS::TAPS-COUNT section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_TAPS_COUNT = 0x03400204;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS::LOCKING section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_LOCKING = 0x03400208;

    /// <summary>
    /// CUSTOM-FILTER-CH1-PARAMETERS::SAMPLE-RATE section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_SAMPLE_RATE = 0x0340020c;

    /// <summary>
    /// CUSTOM-FILTER-CH1-TAPS section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_TAPS_START = 0x03600000;

    /// <summary>
    /// CUSTOM-FILTER-CH1-TAPS section end address
    /// </summary>
    public const uint CUSTOM_FILTER_CH1_TAPS_END = 0x03600000 + 16384 - 1;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_PARAMETERS_START = 0x03401200;

    /// <summary>
    /// Same layout as channel 1, ending at 0x0340120b.
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_PARAMETERS_LEGACY_END = 0x03401200 + 4 * 3 - 1;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS section end address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_PARAMETERS_END = 0x03401200 + 4 * 4 - 1;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS::ENABLE section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_ENABLE = 0x03401200;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS::TAPS-COUNT section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_TAPS_COUNT = 0x03401204;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS::LOCKING section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_LOCKING = 0x03401208;

    /// <summary>
    /// CUSTOM-FILTER-CH2-PARAMETERS::SAMPLE-RATE section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_SAMPLE_RATE = 0x0340120c;

    /// <summary>
    /// CUSTOM-FILTER-CH2-TAPS section start address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_TAPS_START = 0x03604000;

    /// <summary>
    /// CUSTOM-FILTER-CH2-TAPS section end address
    /// </summary>
    public const uint CUSTOM_FILTER_CH2_TAPS_END = 0x03604000 + 16384 - 1;

    /// <summary>
    /// BASE-VALUES section start address
    /// </summary>
    public const uint BASE_VALUES_START_ADDRESS = 0x0100001b;

    /// <summary>
    /// BASE-VALUES section end address
    /// </summary>
    public const uint BASE_VALUES_END_ADDRESS = 0x0100001c;

    /// <summary>
    /// 1562 is 0x61A, the distance from GROUPS_CH1_START to GROUPS_CH2_START; the whole section
    /// covers two such blocks, ending at 0x00010C33.
    /// </summary>
    private const uint GROUPS_SIZE = 1562;

    /// <summary>
    /// GROUPS section start address
    /// </summary>
    public const uint GROUPS_START = 0x00010000;

    /// <summary>
    /// GROUPS section end address
    /// </summary>
    public const uint GROUPS_END = 0x00010C33;

    /// <summary>
    /// GROUPS-CH1 section start address
    /// </summary>
    public const uint GROUPS_CH1_START = 0x00010000;

    /// <summary>
    /// GROUPS-CH1 section end address
    /// </summary>
    public const uint GROUPS_CH1_END = 0x00010619;

    /// <summary>
    /// GROUPS-PARAMETERS-CH1 section start address
    /// </summary>
    public const uint GROUPS_PARAMETERS_CH1_START = 0x00010000;

    /// <summary>
    /// GROUPS-PARAMETERS-CH1 section end address
    /// </summary>
    public const uint GROUPS_PARAMETERS_CH1_END = 0x00010001;

    /// <summary>
    /// GROUPS-DATA-CH1 section start address
    /// </summary>
    public const uint GROUPS_DATA_CH1_START = 0x00010002;

    /// <summary>
    /// GROUPS-DATA-CH1 section end address
    /// </summary>
    public const uint GROUPS_DATA_CH1_END = 0x00010044;

    /// <summary>
    /// GROUPS-FILTERS-CH1 section start address
    /// </summary>
    public const uint GROUPS_FILTERS_CH1_START = 0x00010045;

    /// <summary>
    /// GROUPS-FILTERS-CH1 section end address
    /// </summary>
    public const uint GROUPS_FILTERS_CH1_END = 0x000100C4;

    /// <summary>
    /// GROUPS-CH2 section start address
    /// </summary>
    public const uint GROUPS_CH2_START = 0x0001061A;

    /// <summary>
    /// GROUPS-CH2 section end address
    /// </summary>
    public const uint GROUPS_CH2_END = 0x00010C33;

    /// <summary>
    /// GROUPS-PARAMETERS-CH2 section start address
    /// </summary>
    public const uint GROUPS_PARAMETERS_CH2_START = 0x0001061A;

    /// <summary>
    /// GROUPS-PARAMETERS-CH2 section end address
    /// </summary>
    public const uint GROUPS_PARAMETERS_CH2_END = 0x0001061B;

    /// <summary>
    /// GROUPS-DATA-CH2 section start address
    /// </summary>
    public const uint GROUPS_DATA_CH2_START = 0x0001061C;

    /// <summary>
    /// GROUPS-DATA-CH2 section end address
    /// </summary>
    public const uint GROUPS_DATA_CH2_END = 0x0001065E;

    /// <summary>
    /// GROUPS-FILTERS-CH2 section start address
    /// </summary>
    public const uint GROUPS_FILTERS_CH2_START = 0x0001065F;

    /// <summary>
    /// GROUPS-FILTERS-CH2 section end address
    /// </summary>
    public const uint GROUPS_FILTERS_CH2_END = 0x000106DE;

    /// <summary>
    /// IEC60489-CH1 section start address
    /// </summary>
    public const uint IEC60489_CH1_START = 0x0200000A;

    /// <summary>
    /// IEC60489-CH1 section end address
    /// </summary>
    public const uint IEC60489_CH1_END = 0x02000027;

    /// <summary>
    /// IEC60489-CH2 section start address
    /// </summary>
    public const uint IEC60489_CH2_START = 0x0200010A;

    /// <summary>
    /// IEC60489-CH2 section end address
    /// </summary>
    public const uint IEC60489_CH2_END = 0x02000127;

    /// <summary>
    /// Readings start at 0x03700118 and span 32 bytes inclusive, matching the readings size.
    /// </summary>
    public const uint IEC60489_READINGS_CH1_START = 0x03700118;

    /// <summary>
    /// 8 + 6 × 4 = 32 bytes per channel, so channel 2 starts at channel 1 + 0x20.
    /// </summary>
    private const uint IEC60489_READINGS_SIZE = (8 + 4 + 4 + 4 + 4 + 4 + 4);

    /// <summary>
    /// 0x03700118 + 32 - 1 = 0x03700137.
    /// </summary>
    public const uint IEC60489_READINGS_CH1_END = 0x03700137;

    /// <summary>
    /// Directly follows channel 1, with no gap.
    /// </summary>
    public const uint IEC60489_READINGS_CH2_START = 0x03700138;

    /// <summary>
    /// 0x03700138 + 32 - 1 = 0x03700157.
    /// </summary>
    public const uint IEC60489_READINGS_CH2_END = 0x03700157;

    /// <summary>
    /// GLOBAL-DELAY-CH1 section start address
    /// </summary>
    public const uint GLOBAL_DELAY_CH1_START = 0x02000020;

    /// <summary>
    /// GLOBAL-DELAY-CH1 section end address
    /// </summary>
    public const uint GLOBAL_DELAY_CH1_END = 0x02000021;

    /// <summary>
    /// GLOBAL-DELAY-CH2 section start address
    /// </summary>
    public const uint GLOBAL_DELAY_CH2_START = 0x02000120;

    /// <summary>
    /// GLOBAL-DELAY-CH2 section end address
    /// </summary>
    public const uint GLOBAL_DELAY_CH2_END = 0x02000121;

    #endregion Constants
}
