#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol.Payloads.Configurations
{
    /// <summary>
    /// Which network-audio device stands by for redundancy in an active preset (newer contract).
    /// No caller names a member: the device's number passes through to the host's device id.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum AudinateStandbyConfig
    {
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
