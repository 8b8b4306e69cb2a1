using DalroVio.Network.EventArguments;

namespace DalroVio.Network
{
    /// <summary>
    /// An aggregated command that tells when one of its commands fails.
    /// </summary>
    public interface INotifyInnerCommandFailed
    {
        event EventHandler<InnerCommandFailedEventArgs> InnerCommandFailed;
    }
}
