/*
 * Holds string keys for active speaker library entries. Each value spells its constant's name in
 * PascalCase, so WAYS_NUM is WaysNum. As const fields, the values are copied into every assembly
 * that uses them.
 */
namespace DalroVio.Audio.Entities.Status;

public static class ActiveSpeakerLibraryKeys
{
    public const string PRESET_TYPE = "PresetType";

    public const string PRESET_NAME = "PresetName";

    public const string APPLICATION = "Application";

    public const string REVISION = "Revision";

    public const string WAYS_NUM = "WaysNum";

    public const string DESCRIPTION = "Description";

    public const string DATA = "Data";

    public const string PATH = "Path";

    public const string MANUFACTURER_ID = "ManufacturerId";

    public const string WAYS_TYPE = "WaysType";
}
