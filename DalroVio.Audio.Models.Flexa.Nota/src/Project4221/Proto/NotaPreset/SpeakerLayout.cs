using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The speaker layout of a Nota preset: the routing of the outputs to speakers and the settings of
    /// each speaker.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SpeakerLayout : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public uint[] routing { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public List<SpeakerSettings> speakerSettings { get; } = new List<SpeakerSettings>();
    }
}
