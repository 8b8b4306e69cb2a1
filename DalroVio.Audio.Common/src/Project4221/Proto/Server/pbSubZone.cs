/*
 * Describes a sub-zone as a protobuf-net message: an id, a name, the speaker ids it groups as a
 * packed uint array, and minimum and maximum gain limits with a flag that enables them.
 */
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbSubZone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbSubZone()
        {
            this.Name = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Null on a new instance, because the constructor sets only Name. A null or empty array
        /// writes nothing for field 3.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] Speakers { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public float MaxGainLimit { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public float MinGainLimit { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public bool GainLimitsEnable { get; set; }
    }
}
