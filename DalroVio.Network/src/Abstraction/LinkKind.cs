namespace DalroVio.Network.Abstraction
{
    /// <summary>
    /// Shared: one link carries the traffic of several devices (a serial bus). Dedicated: each
    /// device has a link of its own.
    /// </summary>
    public enum LinkKind
    {
        Shared = 0,
        Dedicated = 1
    }
}
