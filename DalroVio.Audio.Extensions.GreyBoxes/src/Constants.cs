/*
 * Array lengths in the parsers and the leg-slot loop in GreyBox are taken from here, so changing
 * one shifts every later byte offset.
 */
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    /// <summary>
    /// Sizes and values of the record layout, which the parsers and the preset conversion use.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Id value marking an empty leg slot: the reader overload of Leg.Parse skips such a slot,
        /// and GreyBox leaves such legs out of buffer parsing.
        /// </summary>
        public const int LEG_INVALID_ID = -1;

        /// <summary>
        /// Equals EFFECTIDFIR_COEFS plus EFFECTIDEXPANDFIR_COEFS, 250 + 134.
        /// </summary>
        public const int MAX_FIR_COEFS = 384;

        public const int EFFECTIDFIR_COEFS = 250;

        public const int EFFECTIDEXPANDFIR_COEFS = 134;

        public const int BIQUAD_COEFS = 4;

        public const int BIQUAD_NUM = 32;

        public const int EQBAND_NUM = 10;

        public const int GREYBOXNAME_CHAR = 32;

        public const int LABEL_SIZE = 32;

        public const int EXTRAMEMORY_SIZE = 64;

        public const int SERIES_SIZE = 4;

        public const int REVISION_SIZE = 4;

        public const int DESCRIPTION_SIZE = 16;

        public const int RESERVED3_SIZE = 4;

        public const int GUNNESS_SIZE = 16;

        public const int RESERVED4_SIZE = 4;

        public const int RESERVED5_SIZE = 8;

        public const int LEGS_NUM = 8;

        /// <summary>
        /// Byte length of one leg record: 36 for Id and label, 40 crossover, 208 ten-band EQ, 1556
        /// FIR, 772 IIR, 20 scalars, 200 for two dynamic EQs, 60 compressor, 256 extra memory and 4
        /// for LoadVerify, summing to 3152.
        /// </summary>
        public const int LEG_DIM = 3152;

        public const int INPUTEQ_HP_ATTENUATION = -40;

        public const int INPUTEQ_LP_ATTENUATION = -30;

        public const int POWERLIMITER_ATTACKTIME_FACTOR = 100;

        public const int POWERLIMITER_DECAYTIME_FACTOR = 16;

        public const double SHELV_SLOPE_TH = 13.0;

        public const double SHELV_SLOPE_TH_DOWN = 14.4;

        public const double SHELV_SLOPE_TH_UP = 13.8;
    }
}
