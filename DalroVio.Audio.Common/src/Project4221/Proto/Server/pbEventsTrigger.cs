/*
 * Protobuf-net message describing an event trigger: the event name, a list of pbParam inputs,
 * three timing values, and a device number carried at field 100. pbConfiguration keeps these in
 * EventsTriggers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbEventsTrigger : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbEventsTrigger()
        {
            this.Event = "";
            this.Params = new global::System.Collections.Generic.List<pbParam>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Event { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public global::System.Collections.Generic.List<pbParam> Params { get; private set; }

        /// <summary>
        /// ResendTime, FilterTime and MinTime are plain uints with an implicit zero default, so any
        /// of them that is 0 is omitted when writing and reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3)]
        public uint ResendTime { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public uint FilterTime { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public uint MinTime { get; set; }

        [global::ProtoBuf.ProtoMember(100)]
        public uint Device { get; set; }
    }
}
