namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// A model whose firmware is published under its own identifier: the firmware feed and the
    /// update files are looked up by it, and models sharing it take the same firmware.
    /// </summary>
    public interface IProvideFirmwareModelId
    {
        string FirmwareModelIdentifier { get; }
    }
}
