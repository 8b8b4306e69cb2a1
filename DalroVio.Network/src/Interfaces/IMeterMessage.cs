namespace DalroVio.Network.Interfaces
{
    /// <summary>
    /// A meter reading message: sent and received many times a second, so it is left out of the
    /// network trace.
    /// </summary>
    public interface IMeterMessage
    {
    }
}
