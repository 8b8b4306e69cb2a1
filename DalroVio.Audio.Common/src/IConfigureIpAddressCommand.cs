namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Marks a command that changes the IP configuration of a device, after which the device may
    /// answer at another address.
    /// </summary>
    public interface IConfigureIpAddressCommand
    {
    }
}
