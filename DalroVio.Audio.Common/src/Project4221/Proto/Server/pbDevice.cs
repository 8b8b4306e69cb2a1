/*
 * Describes one device as a protobuf-net message: a numeric id, model and name strings, speaker
 * ids and channel lists held as packed uint arrays, its sources, an optional amplifier match,
 * protocol flags and a minimum firmware version string.
 */
using System.Collections.Generic;
using ProtoBuf;


namespace Project4221.Proto.Server
{
[global::ProtoBuf.ProtoContract()]
    public class pbDevice : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbDevice()
        {
            // The strings and the Sources list get non-null starting values. The three uint arrays
            // and AmplifierMatch stay null until they are assigned or read.
            this.Model = "";
            this.Sources = new global::System.Collections.Generic.List<pbDeviceSource>();
            this.Name = "";
            this.MinimumFirmwareVersion = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Model {
            get; set;
        }

        /// <summary>
        /// IsPacked writes all speaker ids as one length-delimited field instead of one tagged
        /// field per value, which keeps long id lists compact.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsPacked = true)]
        public uint[] Speakers {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<pbDeviceSource> Sources {
            get; private set;
        }

        /// <summary>
        /// A nested pbDeviceMatch. While it is null, field 5 is omitted entirely.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5)]
        public pbDeviceMatch AmplifierMatch {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(7, IsPacked = true)]
        public uint[] availableSourceChannels {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(8, IsPacked = true)]
        public uint[] availableTxRetrasmitChannels {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(9)]
        public bool IsDante {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string MinimumFirmwareVersion {
            get; set;
        }

        [global::ProtoBuf.ProtoMember(11)]
        public bool IsAES67 {
            get; set;
        }
    }
}
