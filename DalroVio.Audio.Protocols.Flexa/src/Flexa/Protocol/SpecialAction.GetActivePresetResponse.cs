#pragma warning disable CS1591, CS0612, CS3021, IDE1006
using Flexa.Protocol.Payloads.Configurations;
using Flexa.Protocol.Payloads.Configurations.AudioPath;

namespace Flexa.Protocol
{
    public partial class SpecialAction
    {
        /// <summary>
        /// Reply to a preset management request of the newer contract: the preset active on one
        /// output path. Field 212 follows anycommandResponse (211).
        /// </summary>
        private GetActivePresetResponse _getActivePresetResponse;
        [global::ProtoBuf.ProtoMember(212)]
        public GetActivePresetResponse getActivePresetResponse
        {
            get { return _getActivePresetResponse; }
            set { _getActivePresetResponse = value; }
        }

        /// <summary>
        /// The active preset of one output path: its description, the per-channel values as
        /// key/value lists ("Gain", "Mute", "ADAUEQ": one entry a value, in channel order), the
        /// slots, the source selection and filter mode and the redundancy device. No source gives
        /// the field numbers: they follow the order in which the handler first reads the fields.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public class GetActivePresetResponse : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension __pbn__extensionData;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            [global::ProtoBuf.ProtoMember(1)]
            public OutputPath outputPath { get; set; }

            [global::ProtoBuf.ProtoMember(2)]
            public uint nvie { get; set; }

            [global::ProtoBuf.ProtoMember(3)]
            public PresetDescription preset { get; set; }

            [global::ProtoBuf.ProtoMember(4)]
            public global::System.Collections.Generic.List<KeyValue> list { get; set; } = new global::System.Collections.Generic.List<KeyValue>();

            [global::ProtoBuf.ProtoMember(5)]
            public uint channel { get; set; }

            [global::ProtoBuf.ProtoMember(6)]
            public int slotNumber { get; set; }

            [global::ProtoBuf.ProtoMember(7)]
            public int activeSlotNumber { get; set; }

            [global::ProtoBuf.ProtoMember(8)]
            public int sourceselection { get; set; }

            [global::ProtoBuf.ProtoMember(9)]
            public int filtermode { get; set; }

            [global::ProtoBuf.ProtoMember(10)]
            public AudinateStandbyConfig audinateStandbyConfig { get; set; }

            /// <summary>
            /// Name, description and origin of the active preset.
            /// </summary>
            [global::ProtoBuf.ProtoContract()]
            public class PresetDescription : global::ProtoBuf.IExtensible
            {
                private global::ProtoBuf.IExtension __pbn__extensionData;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

                [global::ProtoBuf.ProtoMember(1)]
                public string name { get; set; }

                [global::ProtoBuf.ProtoMember(2)]
                public string description { get; set; }

                [global::ProtoBuf.ProtoMember(3)]
                public string hubid { get; set; }

                [global::ProtoBuf.ProtoMember(4)]
                public string application { get; set; }

                [global::ProtoBuf.ProtoMember(5)]
                public string appdescription { get; set; }

                [global::ProtoBuf.ProtoMember(6)]
                public string hardwareconfiguration { get; set; }

                [global::ProtoBuf.ProtoMember(7)]
                public string firmwarepackagesha { get; set; }

                [global::ProtoBuf.ProtoMember(8)]
                public string firmwarepackageid { get; set; }
            }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
