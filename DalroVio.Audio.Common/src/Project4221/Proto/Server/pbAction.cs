/*
 * Describes one action as a protobuf-net message: an action type plus a repeated list of plain
 * string parameters and a repeated list of pbEventParam entries, each sent under its own field
 * number.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbAction : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbAction()
        {
            // Both lists start empty rather than null, so callers can add to them directly. An
            // action with no parameters writes neither field 2 nor field 3.
            this.StaticParams = new global::System.Collections.Generic.List<string>();
            this.EventParameters = new global::System.Collections.Generic.List<pbEventParam>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public pbActionType ActionType { get; set; }

        [global::ProtoBuf.ProtoMember(2, Name = @"StaticParam")]
        public global::System.Collections.Generic.List<string> StaticParams { get; private set; }

        [global::ProtoBuf.ProtoMember(3, Name = @"EventParameter")]
        public global::System.Collections.Generic.List<pbEventParam> EventParameters { get; private set; }
    }
}
