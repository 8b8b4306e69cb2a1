using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The pilot-tone detection of one input of a Nota preset.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class PilotTone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public uint pilotToneEnable { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public float pilotToneFreq { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float pilotToneHighThreshold { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public float pilotToneLowThreshold { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public uint pilotToneGPOEnable { get; set; }
    }
}
