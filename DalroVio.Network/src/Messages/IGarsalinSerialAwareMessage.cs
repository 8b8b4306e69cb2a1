namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the maker's serial number of the device.
    /// </summary>
    public interface IGarsalinSerialAwareMessage
    {
        string GarsalinSerial { get; }
    }
}
