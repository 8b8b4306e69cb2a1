namespace DalroVio.Network.Abstraction.Serial
{
    /// <summary>
    /// The one link of a serial port: every device on the bus is reached through it.
    /// </summary>
    public class SerialLink : Link
    {
        public SerialLink(string portName, SerialLinkManager manager)
            : base(portName, manager)
        {
            PortName = portName;
        }

        public string PortName { get; }

        public override DateTime LastReceive => _LastDataReceived;

        public override DateTime LastSend => _LastDataSent;
    }
}
