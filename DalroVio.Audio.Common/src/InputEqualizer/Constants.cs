/*
 * Input-equalizer limits. Three editable layers of 32 filters each give 3 × 32 = 96, the
 * editable-filter limit; the overall limit is 256.
 */
namespace DalroVio.Audio.Common.InputEqualizer
{
    public static class Constants
    {
        public const int MAX_EDITABLE_LAYERS = 3;
        public const int MAX_FILTERS = 256;
        public const int MAX_EDITABLE_FILTERS = 96;
        public const int MAX_FILTERS_PER_LAYER = 32;
    }
}
