namespace DalroVio.Audio.Common;

/// <summary>
/// Contains the identifiers of each
/// </summary>
public static class CRCsIdentifiers {
    /// <summary>
    /// DSP common CRC use this identifier
    /// </summary>
    public const byte DSP_COMMON = 0;

    /// <summary>
    /// DSP CH1 CRCs use this identifier
    /// </summary>
    public const byte DSP_CH1 = 1;

    /// <summary>
    /// DSP CH2 CRCs use this identifier
    /// </summary>
    public const byte DSP_CH2 = 2;

    /// <summary>
    /// KAESOP CRCs use this identifier
    /// </summary>
    public const byte KAESOP = 3;
}
