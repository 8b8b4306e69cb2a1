namespace DalroVio.Network
{
    /// <summary>
    /// An aggregated command that tells the outcome of each of its commands.
    /// </summary>
    public interface INotifyInnerCommandResult : INotifyInnerCommandSucceded, INotifyInnerCommandFailed
    {
    }
}
