/*
 * Describes three device records for protobuf-net: pbVersoDevice, pbViewHostDevice and
 * pbWallMountDevice. Each carries an id, a model, a name, a pbDeviceMatch and a minimum firmware
 * version string. All three use numbers 1, 2, 5 and 6 for the same members. pbWallMountDevice puts
 * ViewId at 7 and the firmware version at 8, so that field does not carry over between it and the
 * other two. Strings start empty and are not written while empty, and unknown field numbers are
 * kept through IExtensible.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public partial class pbVersoDevice : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Setting the strings to "" pairs with DefaultValue(""). An empty string is left out on
        /// write, and an absent field reads back as "" rather than null.
        /// </summary>
        public pbVersoDevice()
        {
            Model = "";
            Name = "";
            MinimumFirmwareVersion = "";
        }

        /// <summary>
        /// Id is an unsigned varint and is omitted when 0, so an Id of 0 and a missing Id read back
        /// the same.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
        public string Model { get; set; }

        /// <summary>
        /// Numbers 3 and 4 are not declared here, so data under them is kept in the extension store
        /// rather than dropped. DeviceMatch stays null until set or read.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5)]
        public pbDeviceMatch DeviceMatch { get; set; }

        [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(7), global::System.ComponentModel.DefaultValue("")]
        public string MinimumFirmwareVersion { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public partial class pbViewHostDevice : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbViewHostDevice()
        {
            Model = "";
            Name = "";
            MinimumFirmwareVersion = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
        public string Model { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public pbDeviceMatch DeviceMatch { get; set; }

        [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(7), global::System.ComponentModel.DefaultValue("")]
        public string MinimumFirmwareVersion { get; set; }

    }

    [global::ProtoBuf.ProtoContract()]
    public partial class pbWallMountDevice : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbWallMountDevice()
        {
            Model = "";
            Name = "";
            MinimumFirmwareVersion = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2), global::System.ComponentModel.DefaultValue("")]
        public string Model { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        public pbDeviceMatch DeviceMatch { get; set; }

        [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        /// <summary>
        /// Field 7 holds ViewId here, whereas pbVersoDevice and pbViewHostDevice use 7 for
        /// MinimumFirmwareVersion. Bytes written by one type therefore do not map that field onto
        /// the other.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7)]
        public uint ViewId { get; set; }

        [global::ProtoBuf.ProtoMember(8), global::System.ComponentModel.DefaultValue("")]
        public string MinimumFirmwareVersion { get; set; }

    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
