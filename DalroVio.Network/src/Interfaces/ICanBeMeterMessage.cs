namespace DalroVio.Network.Interfaces
{
    /// <summary>
    /// A message that is a meter reading only for some of its contents.
    /// </summary>
    public interface ICanBeMeterMessage
    {
        bool IsMeterMessage { get; }
    }
}
