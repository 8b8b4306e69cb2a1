#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{
    /// <summary>
    /// Outcome of one action entry or special action. Failed is the first value, so an unset
    /// result reads as Failed.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum Result
    {
        [global::ProtoBuf.ProtoEnum(Name = @"FAILED")]
        Failed = 0,
        [global::ProtoBuf.ProtoEnum(Name = @"SUCCESS")]
        Success = 1,
    }
}
