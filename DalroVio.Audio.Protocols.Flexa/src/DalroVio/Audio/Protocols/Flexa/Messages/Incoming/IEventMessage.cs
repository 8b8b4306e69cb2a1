namespace DalroVio.Audio.Protocols.Flexa.Messages.Incoming
{
    /// <summary>
    /// Marks a Flexa message the device sends on its own (alarms, readings), not as a reply.
    /// </summary>
    public interface IEventMessage
    {
    }
}
