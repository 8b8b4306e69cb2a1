#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract(Name = @"pbcurrent")]
    public partial class Pbcurrent : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public Pbcurrent()
        {
            // Pairs with DefaultValue(""), so an absent IdConfig reads back as "" and an empty one
            // is not written.
            IdConfig = "";
        }

        [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue("")]
        public string IdConfig { get; set; }

        /// <summary>
        /// Version is a ulong varint, so values from 2^63 upward take the full ten bytes on the
        /// wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2)]
        public ulong Version { get; set; }

        /// <summary>
        /// Name = "scene" only sets the schema name, and the wire still identifies this member by
        /// number 3. A null Scene is skipped on write.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = @"scene")]
        public pbScene? Scene { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public partial class pbFormulaParam : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        private global::ProtoBuf.DiscriminatedUnion32 __pbn__value;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbFormulaParam()
        { }

        [global::ProtoBuf.ProtoMember(1, Name = @"u")]
        public uint U
        {
            get => __pbn__value.Is(1) ? __pbn__value.UInt32 : default;
            set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(1, value);
        }
        /// <summary>
        /// protobuf-net calls ShouldSerializeU to decide whether to write field 1. Only the active
        /// member is written, and it is written even when its value is 0.
        /// </summary>
        public bool ShouldSerializeU() => __pbn__value.Is(1);
        public void ResetU() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 1);

        [global::ProtoBuf.ProtoMember(2, Name = @"i")]
        public int I
        {
            get => __pbn__value.Is(2) ? __pbn__value.Int32 : default;
            set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(2, value);
        }
        public bool ShouldSerializeI() => __pbn__value.Is(2);
        public void ResetI() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 2);

        [global::ProtoBuf.ProtoMember(3, Name = @"f")]
        public float F
        {
            get => __pbn__value.Is(3) ? __pbn__value.Single : default;
            set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion32(3, value);
        }
        public bool ShouldSerializeF() => __pbn__value.Is(3);
        public void ResetF() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__value, 3);
    }
}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
