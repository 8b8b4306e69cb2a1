namespace DalroVio.Entities.Firmware
{
    /// <summary>
    /// Implemented by models whose devices report their firmware version in a form of their own.
    /// </summary>
    public interface IProvideFwVersionParse
    {
        FirmwareVersion ParseFirmwareVersion(string firmwareVersionString);
    }
}
