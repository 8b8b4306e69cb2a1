namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message a device sends on its own; it answers no request.
    /// </summary>
    public interface IEventMessage
    {
    }
}
