namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// Implemented by models that support only the firmware versions fitting their reference.
    /// </summary>
    public interface IProvideFirmwareReferences
    {
        FirmwareReference ReferenceFwVersion { get; }
    }
}
