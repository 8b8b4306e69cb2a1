/*
 * Pairs a numeric source id with a pbSourceType in a two-field protobuf-net message, listed under
 * pbDevice.Sources.
 */
using System;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbDeviceSource : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// There is nothing to set up: both members are value types, and their zero values are
        /// omitted when writing.
        /// </summary>
        public pbDeviceSource() { }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public pbSourceType Type { get; set; }
    }
}
