using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The source selection of a Nota preset: one entry of source details and of pilot-tone detection
    /// per input.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SourceSelection : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(2)]
        public List<SourceDetails> sourceDetails { get; } = new List<SourceDetails>();

        [global::ProtoBuf.ProtoMember(4)]
        public List<PilotTone> pilotTone { get; } = new List<PilotTone>();
    }
}
