#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{
    /// <summary>
    /// Plain acknowledge of a special action: result is true when the device accepted it.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class AckNackResponse : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public bool result { get; set; }
    }
}
