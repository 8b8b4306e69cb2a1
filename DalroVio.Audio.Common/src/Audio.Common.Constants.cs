namespace DalroVio.Audio.Common;

/// <summary>
/// Values that carry a fixed meaning in the device protocol.
/// </summary>
public static class Constants {
    /// <summary>
    /// Magic value that singals the lastr event containing the event with the same id
    /// </summary>
    public const ushort LAST_EVENT = 0xFFFF;
}
