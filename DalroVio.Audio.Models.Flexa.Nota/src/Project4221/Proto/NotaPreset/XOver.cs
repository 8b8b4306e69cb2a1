using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// One crossover filter of a way.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class XOver : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public int enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint type { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public uint slope { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public uint fc { get; set; }
    }
}
