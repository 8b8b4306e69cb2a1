namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// A link manager of a serial port.
    /// </summary>
    public interface ISerialLinkManager
    {
        string SerialPortName { get; }

        int BaudRate { get; }

        bool IsPortOpen { get; }
    }
}
