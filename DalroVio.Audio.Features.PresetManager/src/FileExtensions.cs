/*
 * Holds the preset list file extension, with its leading dot.
 */
namespace DalroVio.Audio.Features.PresetManager
{
    public static class FileExtensions
    {
        public const string PRESETS_LIST_FILE_EXTENSION = ".plst";
    }
}
