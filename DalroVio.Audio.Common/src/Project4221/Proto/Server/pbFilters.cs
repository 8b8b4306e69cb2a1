/*
 * Describes one filter entry as a protobuf-net message: a pbEQType, frequency, Q, gain and slope
 * floats, an enable flag and an index at field 100. pbSceneZone and pbSceneSource hold lists of
 * these.
 */
using System;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbFilters : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbFilters() { }

        [global::ProtoBuf.ProtoMember(1)]
        public pbEQType Type { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public float Frequency { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float Q { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public float Gain { get; set; }

        /// <summary>
        /// The numbering jumps from 4 to 6, so Slope is field 6 on the wire. A Slope of 0 is left
        /// out when writing, like the other zero floats here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public float Slope { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public bool Enable { get; set; }

        [global::ProtoBuf.ProtoMember(100)]
        public uint Index { get; set; }
    }
}
