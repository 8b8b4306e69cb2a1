using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The Nota preset as the device stores it (its non-volatile parameters): name, input matrix,
    /// speaker layout, source selection, user, ways and zone blocks, Dante routing and the client area.
    /// Built from a Nota entity by NotaProtobufPresetHelper.GetNotaPreset and written as a snapshot.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class NonVolatileParameters : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public Name name { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public Matrix matrix { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public SpeakerLayout speakerLayout { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public SourceSelection sourceSelection { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public UserBlock userBlock { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public WaysBlock waysBlock { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public ZoneBlock zoneBlock { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public DanteRouting danteRouting { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public ClientArea clientArea { get; set; }
    }
}
