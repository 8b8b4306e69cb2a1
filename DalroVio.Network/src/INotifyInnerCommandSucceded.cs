using DalroVio.Network.EventArguments;

namespace DalroVio.Network
{
    /// <summary>
    /// An aggregated command that tells when one of its commands is answered.
    /// </summary>
    public interface INotifyInnerCommandSucceded
    {
        event EventHandler<InnerCommandSuccededEventArgs> InnerCommandSucceded;
    }
}
