using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The Dante routing of a Nota preset: per Dante input, its channel, gain and DSP tap.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class DanteRouting : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public float[] gain { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] channel { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public List<DanteRoutingType> dspType { get; } = new List<DanteRoutingType>();
    }
}
