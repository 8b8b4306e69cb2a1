namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that carries the project the device was deployed with.
    /// </summary>
    public interface IUniversoProjectAwareMessage
    {
        Guid UniversoProjectId { get; }
    }
}
