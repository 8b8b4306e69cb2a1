using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// Gain, delay, polarity, mute and name of one way.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WaysCommonSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(2)]
        public float gain { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float delay { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public uint polarity { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public uint mute { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public string name { get; set; } = "";
    }
}
