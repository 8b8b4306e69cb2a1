namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A firmware upload to the device at DeviceIp ended.
    /// </summary>
    public class FirmwareUpdateCompletedEventArgs : EventArgs
    {
        public string DeviceIp { get; }

        public FirmwareUpdateCompletedEventArgs(string deviceIp)
        {
            DeviceIp = deviceIp;
        }
    }
}
