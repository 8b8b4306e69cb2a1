namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// How a non-blocking send of a command went: out, refused for now (try again), or failed for
    /// good.
    /// </summary>
    public enum ZmqCommandSendOutcome
    {
        Sent = 0,
        WouldBlock = 1,
        Failed = 2
    }
}
