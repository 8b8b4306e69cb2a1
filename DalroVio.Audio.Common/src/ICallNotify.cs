namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Marks an operation that answers a call made to the device (an identify, for example), so
    /// the system can tell a call's answer from the other operations.
    /// </summary>
    public interface ICallNotify
    {
    }
}
