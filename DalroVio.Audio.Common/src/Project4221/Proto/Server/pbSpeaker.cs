/*
 * Describes a speaker as a protobuf-net message: an id, an index, a name, a Ways count and the
 * sourcesBehaviorMono, sourcesBehaviorStereo and sourcesBehaviorMultichannels settings, the first
 * two enums and the third a plain uint. pbConfiguration lists these in Speakers.
 */
using System;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbSpeaker : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Only Name needs a starting value, since every other member is a value type.
        /// </summary>
        public pbSpeaker() {
            this.Name = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        /// <summary>
        /// Index is field 5 although it is declared second; field numbers, not member order, define
        /// the wire layout.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name = @"index")]
        public uint Index { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public SourcesBehaviorMonoEnum sourcesBehaviorMono { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public SourcesBehaviorStereoEnum sourcesBehaviorStereo { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public uint sourcesBehaviorMultichannels { get; set; }

        [global::ProtoBuf.ProtoMember(6)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(7)]
        public uint Ways { get; set; }
    }
}
