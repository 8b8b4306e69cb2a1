namespace DalroVio.Audio.Common;

/// <summary>
/// Board identifiers sent to the device; the values must stay unchanged.
/// </summary>
public static class ComponentsIdentifiers {
    /// <summary>
    /// KFRONT board identifier
    /// </summary>
    public const byte BOARD_KFRONT = 0;

    /// <summary>
    /// KCTRL board identifier
    /// </summary>
    public const byte BOARD_KCTRL = 1;

    /// <summary>
    /// KAESOP board identifier
    /// </summary>
    public const byte BOARD_KAESOP = 2;

    /// <summary>
    /// KDSP board identifier
    /// </summary>
    public const byte BOARD_KDSP = 3;

    /// <summary>
    /// KSPARE board identifier
    /// </summary>
    public const byte BOARD_KSPARE = 4;
}
