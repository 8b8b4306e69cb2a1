namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the id a replacement device takes over.
    /// </summary>
    public interface IEasySwapAwareMessage
    {
        string EasySwapId { get; }
    }
}
