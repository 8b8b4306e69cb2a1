/*
 * Defines a source as a protobuf-net message with an id, name, type, kind, audio type, transmitter
 * string, hidden flag and a list of channels. Each pbSourceChannel pairs a channel id with a
 * source string. pbConfiguration lists these in Sources.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbSourceChannel : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        
        /// <summary>
        /// Starting with an empty string keeps Source non-null and, because that matches its
        /// DefaultValue, unwritten until it is given text.
        /// </summary>
        public pbSourceChannel() {
            this.Source = "";
        }

        /// <summary>
        /// Name only sets the lower-case proto field name. The wire still identifies the member by
        /// number 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"id")]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"source")]
        [global::System.ComponentModel.DefaultValue("")]
        public string Source { get; set; }
    }

    [global::ProtoBuf.ProtoContract()]
    public class pbSource : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Name, Transmitter and Channels get non-null starting values. The enum, uint and bool
        /// members stay at their zero values.
        /// </summary>
        public pbSource() {
            this.Name = "";
            this.Transmitter = "";
            this.Channels = new global::System.Collections.Generic.List<pbSourceChannel>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public pbSourceType Type { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public pbSourceKind Kind { get; set; }

        [global::ProtoBuf.ProtoMember(5)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Transmitter { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        public global::System.Collections.Generic.List<pbSourceChannel> Channels { get; private set; }

        [global::ProtoBuf.ProtoMember(7)]
        public pbSourceAudioType AudioType { get; set; }

        /// <summary>
        /// A false IsHidden is the implicit default and is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8)]
        public bool IsHidden { get; set; }
    }
}
