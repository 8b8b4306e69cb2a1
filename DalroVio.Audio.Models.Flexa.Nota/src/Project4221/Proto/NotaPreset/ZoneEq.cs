using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The zone and source equalizer filters of one zone.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneEq : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public List<Biquad> zoneBiquad { get; } = new List<Biquad>();

        [global::ProtoBuf.ProtoMember(2)]
        public List<Biquad> sourceBiquad { get; } = new List<Biquad>();
    }
}
