using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// Kind of device that can host the redundant server.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbRedundancyServerType
    {
        Amplifier = 0,
        ViewsHost = 1,
        Wallmount = 2,
        Verso = 3
    }
}
