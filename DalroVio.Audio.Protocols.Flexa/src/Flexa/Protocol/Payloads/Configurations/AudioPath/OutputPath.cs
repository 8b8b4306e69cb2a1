#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol.Payloads.Configurations.AudioPath
{
    /// <summary>
    /// Audio output path of an active preset (newer contract). The handler matches it by name to
    /// the host's output path ids, so the names are the host's; no source gives the numbers: they
    /// follow the order in which the handler first meets the names.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum OutputPath
    {
        [global::ProtoBuf.ProtoEnum(Name = @"AMBIENT")]
        Ambient,
        [global::ProtoBuf.ProtoEnum(Name = @"A")]
        A,
        [global::ProtoBuf.ProtoEnum(Name = @"B")]
        B,
        [global::ProtoBuf.ProtoEnum(Name = @"MASTER")]
        MASTER,
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
