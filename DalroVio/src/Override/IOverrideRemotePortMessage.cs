namespace DalroVio.Override
{
    /// <summary>
    /// A message that goes to its own port of the device instead of the link's remote port.
    /// </summary>
    public interface IOverrideRemotePortMessage
    {
        int RemotePort { get; }
    }
}
