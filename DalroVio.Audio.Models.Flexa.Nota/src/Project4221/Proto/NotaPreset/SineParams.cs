using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The pilot-tone generator of a way: enable, frequency and amplitude.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SineParams : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public float frequency { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float amplitude { get; set; }
    }
}
