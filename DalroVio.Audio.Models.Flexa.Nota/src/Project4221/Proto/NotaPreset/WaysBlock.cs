using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The ways block of a Nota preset: per way, its common settings, equalizer and crossover,
    /// limiters, dynamic EQ and pilot tone.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class WaysBlock : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public List<WaysCommonSettings> waysCommonSettings { get; } = new List<WaysCommonSettings>();

        [global::ProtoBuf.ProtoMember(2)]
        public List<WaysEq> waysEq { get; } = new List<WaysEq>();

        [global::ProtoBuf.ProtoMember(3)]
        public List<Limiter> limiter { get; } = new List<Limiter>();

        [global::ProtoBuf.ProtoMember(4)]
        public List<DynamicEq> dynamicEq { get; } = new List<DynamicEq>();

        [global::ProtoBuf.ProtoMember(5)]
        public List<PilotToneWays> pilotTone { get; } = new List<PilotToneWays>();
    }
}
