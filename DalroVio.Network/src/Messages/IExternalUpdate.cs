namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message telling of a change another client made on the device; it answers no request.
    /// </summary>
    public interface IExternalUpdate
    {
    }
}
