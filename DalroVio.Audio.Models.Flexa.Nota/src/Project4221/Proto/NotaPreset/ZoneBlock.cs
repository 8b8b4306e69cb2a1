using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The zone block of a Nota preset: per zone, its common settings and equalizers.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public List<ZoneCommonSettings> zoneCommonSettings { get; } = new List<ZoneCommonSettings>();

        [global::ProtoBuf.ProtoMember(2)]
        public List<ZoneEq> zoneEq { get; } = new List<ZoneEq>();
    }
}
