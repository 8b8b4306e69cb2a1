/*
 * Declares pbZone, a protobuf-net message that names a zone by id and name. It lists speaker,
 * available-source and sub-zone ids as packed uint arrays and carries a gain range with an enable
 * flag. Field numbers jump from 3 to 7 and then to 60 and 70. Data under undeclared numbers is
 * kept in the extension store.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Project4221.Proto.Server
{

    [global::ProtoBuf.ProtoContract()]
    public partial class pbZone : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbZone()
        {
            Name = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[]? Speakers { get; set; }

        /// <summary>
        /// Both limits are stored whatever GainLimitsEnable says, and nothing here checks that the
        /// minimum is not above the maximum.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public float MaxGainLimit { get; set; }

        [global::ProtoBuf.ProtoMember(8)]
        public float MinGainLimit { get; set; }

        [global::ProtoBuf.ProtoMember(9)]
        public bool GainLimitsEnable { get; set; }

        /// <summary>
        /// Numbers 60 and 70 need two-byte tags, since 60 × 8 + 2 = 482 and 70 × 8 + 2 = 562, both
        /// above 127. Fields below 16 need only one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(60, IsPacked = true)]
        public uint[]? availableSources { get; set; }

        [global::ProtoBuf.ProtoMember(70, IsPacked = true)]
        public uint[]? SubZones { get; set; }

    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
