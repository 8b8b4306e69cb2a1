namespace DalroVio.Network.Abstraction.ZMQ
{
    /// <summary>
    /// What the poller thread must do with a socket on its next pass.
    /// </summary>
    public enum enSocketOperationRequired
    {
        None = 0,
        Open = 1,
        Close = 2,
        ReOpen = 3
    }
}
