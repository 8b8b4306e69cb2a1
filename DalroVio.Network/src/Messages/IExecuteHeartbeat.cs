namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that serves as the heartbeat of its device's connection.
    /// </summary>
    public interface IExecuteHeartbeat
    {
    }
}
