namespace DalroVio.Network.Messages
{
    /// <summary>
    /// A message that travels over another socket of the link than the one of its device's commands.
    /// </summary>
    public interface IMessageOverOtherSocket
    {
    }
}
