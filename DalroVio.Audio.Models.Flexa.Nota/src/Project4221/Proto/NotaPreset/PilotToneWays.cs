using global::ProtoBuf;
using global::System.Collections.Generic;

namespace Project4221.Proto.NotaPreset
{
    /// <summary>
    /// The pilot-tone generator and load monitor of one way.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class PilotToneWays : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [global::ProtoBuf.ProtoMember(1)]
        public SineParams toneGenerator { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public LoadMonitorParams loadMonitor { get; set; }
    }
}
