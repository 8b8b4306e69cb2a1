using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// One dynamic equalizer filter of a way.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class DynamicEqApi : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public int filterType { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float fc { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public float q { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public float minGainDb { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public float slope { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public float ratio { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public int limiterType { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public float threshold { get; set; }

        [global::ProtoBuf.ProtoMember(10)]
        public float attackTime { get; set; }

        [global::ProtoBuf.ProtoMember(11)]
        public float releaseTime { get; set; }

        [global::ProtoBuf.ProtoMember(12)]
        public int position { get; set; }

        [global::ProtoBuf.ProtoMember(13)]
        public uint subPosition { get; set; }
    }
}
