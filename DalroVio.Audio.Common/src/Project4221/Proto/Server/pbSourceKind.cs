using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// Channel layout of a source.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbSourceKind
    {
        Mono = 0,
        Stereo = 1,
        Nsource = 2
    }
}
