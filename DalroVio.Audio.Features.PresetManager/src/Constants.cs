/*
 * Holds the preset count limit, 50, as a compile-time constant.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    public static class Constants
    {
        public const int MAX_PRESETS = 50;
    }
}
