/*
 * Gives a knob a uint id and a name and associates it with an event name string, as a protobuf-net
 * message listed in pbConfiguration.Knobs.
 */
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbKnob : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbKnob()
        {
            // These empty starting values match DefaultValue(""), so Name and Event are not null
            // on a new or freshly read instance, and empty ones are not written.
            this.Name = "";
            this.Event = "";
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Id { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Name { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Event { get; set; }
    }
}
