using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The description of one speaker of a Nota preset.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SpeakerSettings : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public string speakerDescription { get; set; } = "";

        [global::ProtoBuf.ProtoMember(2)]
        public string brandName { get; set; } = "";

        [global::ProtoBuf.ProtoMember(3)]
        public string familyName { get; set; } = "";

        [global::ProtoBuf.ProtoMember(4)]
        public string modelName { get; set; } = "";

        [global::ProtoBuf.ProtoMember(5)]
        public string applicationName { get; set; } = "";

        [global::ProtoBuf.ProtoMember(6)]
        public string speakerNote { get; set; } = "";

        [global::ProtoBuf.ProtoMember(7)]
        public int speakerType { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public int presetType { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public uint isHiZActive { get; set; }
    }
}
