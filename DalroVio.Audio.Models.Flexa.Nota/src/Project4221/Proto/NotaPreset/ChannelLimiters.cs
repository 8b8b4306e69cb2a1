using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// One limiter of a way: enable, threshold, attack and release times.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ChannelLimiters : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public float threshold { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float attack_time { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public float release_time { get; set; }
    }
}
