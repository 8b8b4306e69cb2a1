/*
 * Holds a serial number string and a MAC address string in a two-field protobuf-net message;
 * pbDevice carries one as its AmplifierMatch.
 */
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbDeviceMatch : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbDeviceMatch()
        {
            // Both strings start empty, matching their DefaultValue, so an unset value is neither
            // null nor written to the wire.
            this.SerialNumber = "";
            this.MacAddress = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string SerialNumber { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MacAddress { get; set; }
    }
}
