/*
 * Pairs an event name string with a list of pbAction entries, as a protobuf-net message stored in
 * pbConfiguration.EventsHandlers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbEventsHandler : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbEventsHandler()
        {
            this.Event = "";
            this.Actions = new global::System.Collections.Generic.List<pbAction>();
        }

        /// <summary>
        /// The fields are numbered 10 and 20 rather than 1 and 2. Serialized data uses those
        /// numbers, so they must not be renumbered.
        /// </summary>
        [global::ProtoBuf.ProtoMember(10)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Event { get; set; }

        [global::ProtoBuf.ProtoMember(20)]
        public global::System.Collections.Generic.List<pbAction> Actions { get; private set; }
    }
}
