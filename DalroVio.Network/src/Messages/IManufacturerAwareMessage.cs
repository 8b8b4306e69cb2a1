namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the manufacturer of the device.
    /// </summary>
    public interface IManufacturerAwareMessage
    {
        string ManufacturerId { get; }
    }
}
