using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The load monitor of a way: enable, frequency and the low and high thresholds.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class LoadMonitorParams : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public float frequency { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float lowThr { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public float highThr { get; set; }
    }
}
