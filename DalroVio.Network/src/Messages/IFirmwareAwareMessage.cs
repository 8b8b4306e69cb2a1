namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the firmware version of the device.
    /// </summary>
    public interface IFirmwareAwareMessage
    {
        string FirmwareVersionString { get; }
    }
}
