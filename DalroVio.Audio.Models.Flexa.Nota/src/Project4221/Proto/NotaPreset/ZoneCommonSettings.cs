using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// Enable, mute, gain, source and zone ids and sub-zone gain of one zone.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class ZoneCommonSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public bool enable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public uint mute { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float gain { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public uint srcGUID { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public uint zoneGUID { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public float subZoneGain { get; set; }
    }
}
