/*
 * Fixed string keys, each a readable label naming the kind of object an error concerns when its
 * message is translated.
 */
namespace DalroVio.Audio.Common;

/// <summary>
/// Provides keys for the context parameter used in errors translations.
/// </summary>
public static class ContextTags {
    /// <summary>
    /// Member names are upper case with underscores, while the values keep readable spacing and
    /// case; callers receive the value, not the name.
    /// </summary>
    public const string CHANNEL = "Channel";
    public const string DYNAMIC_EQUALIZER = "Dynamic Equalizer";
    public const string ENTITY = "Entity";
    public const string ENTITY_LIST = "Entity List";
    public const string HARMONICS = "Harmonics";
    public const string INPUT_CHANNEL = "Input Channel";
    public const string INPUT_EQUALIZER = "Input Equalizer";
    public const string LOG_CSV = "Log CSV";
    public const string OUTPUT_CHANNEL = "Output Channel";
    public const string OUTPUT_EQUALIZER = "Output Equalizer";
    public const string PREOUTPUT_CHANNEL = "PreOutput Channel";
    public const string PREOUTPUT_EQUALIZER = "PreOutput Equalizer";
    public const string PRESET = "Preset";
    public const string RACK = "Rack";
    public const string SNAPSHOT = "Snapshot";
    public const string SOURCE_EQUALIZER = "Source Equalizer";
    public const string SYSTEM = "System";
    /// <summary>
    /// Unlike the other multi-word keys, this value has no space, so any lookup must use it exactly
    /// as written.
    /// </summary>
    public const string SYSTEM_TEMPLATE = "SystemTemplate";
    public const string USER_EQUALIZER = "User Equalizer";
    public const string ZONE_EQUALIZER = "Zone Equalizer";
}
