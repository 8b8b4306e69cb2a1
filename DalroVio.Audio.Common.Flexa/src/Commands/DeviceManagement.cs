namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Device action a SetDeviceConfigCommand asks for.
    /// </summary>
    public enum DeviceManagement
    {
        DeviceOff,
        DeviceReboot,
        DeviceFactoryReset,
    }
}
