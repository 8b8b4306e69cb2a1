namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// Progress of a firmware upload to the device at DeviceIp, in percent.
    /// </summary>
    public class FirmwareUpdatingEventArgs : EventArgs
    {
        public string DeviceIp { get; }

        public double Progress { get; }

        public FirmwareUpdatingEventArgs(string deviceIp, double progress)
        {
            DeviceIp = deviceIp;
            Progress = progress;
        }
    }
}
