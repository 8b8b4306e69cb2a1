namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// HalfDuplex: a link waits for the answer to a request before it sends the next one.
    /// </summary>
    public enum CommunicationMode
    {
        FullDuplex = 0,
        HalfDuplex = 1
    }
}
