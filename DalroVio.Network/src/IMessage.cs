namespace DalroVio.Network
{
    /// <summary>
    /// A message exchanged with a device: its id, when it was built and how urgently it goes out.
    /// </summary>
    public interface IMessage
    {
        string MessageId { get; }

        DateTime CreationTime { get; }

        int Priority { get; set; }

        string GetMessageDescription();

        string GetMessageShortDescription();
    }
}
