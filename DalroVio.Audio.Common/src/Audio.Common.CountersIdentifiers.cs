namespace DalroVio.Audio.Common;

/// <summary>
/// Contains all the identifiers of the update counters
/// </summary>
public static class CountersIdentifiers {
    /// <summary>
    /// Main update counter identifier
    /// </summary>
    public const byte MAIN = 0;

    /// <summary>
    /// DSP update counter identifier
    /// </summary>
    public const byte DSP = 1;

    /// <summary>
    /// KAESOP update counter identifier
    /// </summary>
    public const byte KAESOP = 2;
}
