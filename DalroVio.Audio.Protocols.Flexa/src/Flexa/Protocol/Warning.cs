#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{
    /// <summary>
    /// Warning attached to a value that succeeded: the device discarded a key it does not hold.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum Warning
    {
        [global::ProtoBuf.ProtoEnum(Name = @"DISCARD_KEY_MISSING")]
        DiscardKeyMissing = 0,
    }
}
