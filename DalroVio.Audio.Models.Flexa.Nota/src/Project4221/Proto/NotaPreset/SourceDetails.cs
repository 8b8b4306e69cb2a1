using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The source selector of one input of a Nota preset: its sources, priorities, manual source and
    /// backup strategy.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SourceDetails : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1, IsPacked = true)]
        public int[] sourceID { get; set; }

        [global::ProtoBuf.ProtoMember(2, IsPacked = true)]
        public uint[] prioritySourceIndex { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public uint defaultPriorityIndex { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public int manualPhySourceSelection { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public uint backupStrategyEnable { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public uint backupThresholdMode { get; set; }

        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public float[] backupThreshold { get; set; }
    }
}
