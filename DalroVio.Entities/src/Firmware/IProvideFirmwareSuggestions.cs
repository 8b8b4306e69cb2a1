namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// Implemented by models that suggest a firmware update to devices below a version.
    /// </summary>
    public interface IProvideFirmwareSuggestions
    {
        FirmwareReference SuggestedFwVersion { get; }
    }
}
