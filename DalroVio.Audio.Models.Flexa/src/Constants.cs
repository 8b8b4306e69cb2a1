/*
 * Shared numeric limits and factors, grouped by region: presets, DSP data ranges, audio filter
 * counts, Auto-Z impedance handling and signal presence. Every member is a compile-time constant,
 * so callers in other assemblies embed these values when they are built.
 */
namespace DalroVio.Audio.Models.Flexa
{
    public static class Constants
    {
        public const ushort MAX_PRESET_INDEX = 3;

        #region DSP data

        public const int MAX_TEMPERATURE = 180;
        public const double TEMP_CF = 10.0;
        public const int MAX_AUX_VOLTAGE = 60;
        public const double AUX_VOLTAGE_CF = 100.0;
        public const int MIN_OUTPUT_VOLTAGE = 3;
        public const int MAX_OUTPUT_VOLTAGE = 60;
        public const int MAX_OUTPUT_VOLTAGE_14_28 = 85;
        public const int MAX_OUTPUT_VOLTAGE_20 = 110;
        public const int MAX_OUTPUT_VOLTAGE_30_50 = 125;
        public const int OUTPUT_VOLTAGE_CF = 10;
        public const int MIN_OUTPUT_CURRENT = 3;
        public const int MAX_OUTPUT_CURRENT = 60;
        public const int OUTPUT_CURRENT_CF = 10;
        public const int MAX_RMS_CURRENT = 10;
        public const double RMS_CURRENT_CF = 10.0;
        public const int MAX_IMP_OHM = 40;
        public const int MIN_IMP_OHM = 4;
        public const double IMP_CURRENT_CF = 10.0;

        #endregion

        #region Audio

        public const int OUTPUT_EQ_BIQUAD = 12;

        public const int INPUT_EQ_BIQUAD = 5;

        public const int FREQ_SHAPE_BIQUAD = 2;

        public const double INDEXES_SLOPE_FACTOR = 12.0;

        /// <summary>
        /// This value is negative, so it can never match an index counted up from zero.
        /// </summary>
        public const int INVALID_FILTER_INDEX = -1;

        #endregion

        #region Auto-Z

        public const int IMP_LEARNING_SESSION_LENGTH_SECONDS = 10;

        public const int IMP_TOLERANCE_DELTA_PERCENTAGE = 10;

        /// <summary>
        /// Both -1 here and IMP_UNKNOWN (1000) fall outside the MIN_IMP_OHM to MAX_IMP_OHM range of
        /// 4 to 40, while IMP_HIGH_VALUE equals the top of that range.
        /// </summary>
        public const int IMP_LEARNING_VALUE = -1;
        public const int IMP_HIGH_VALUE = 40;
        public const int IMP_UNKNOWN = 1000;

        #endregion

        #region Signal presence
        public const int SIGNAL_PRESENCE_TIMEOUT_SECONDS = 5;
        /// <summary>
        /// Kept as a double since 4.5 has a fractional part.
        /// </summary>
        public const double SIGNAL_PRESENCE_MIN_LEVEL_V = 4.5;
        #endregion
    }
}
