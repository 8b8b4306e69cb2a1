namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that identifies a device: receiving it makes the device known as a remote entity.
    /// </summary>
    public interface IInitializationMessage
    {
        string UniqueId { get; }

        string ModelId { get; }

        string SerialNumber { get; }
    }
}
