using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// Transport of a source.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbSourceType
    {
        Analog = 0,
        Aes3 = 1,
        Dante = 2,
        Aes67 = 3
    }
}
