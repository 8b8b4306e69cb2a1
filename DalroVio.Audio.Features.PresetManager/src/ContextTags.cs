/*
 * Holds the single text tag string for the preset list context.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    public static class ContextTags
    {
        public const string PRESET_LIST = "Preset list";
    }
}
