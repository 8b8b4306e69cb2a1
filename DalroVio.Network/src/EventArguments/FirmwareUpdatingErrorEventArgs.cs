namespace DalroVio.Network.EventArguments
{
    /// <summary>
    /// A firmware upload to the device at DeviceIp failed (Exception is null when no exception tells why).
    /// </summary>
    public class FirmwareUpdatingErrorEventArgs : EventArgs
    {
        public string DeviceIp { get; }

        public Exception Exception { get; }

        public FirmwareUpdatingErrorEventArgs(string deviceIp, Exception exception)
        {
            DeviceIp = deviceIp;
            Exception = exception;
        }
    }
}
