/*
 * Protobuf-net message for one event parameter: a parameter number, a pbFormulaHandlerType and the
 * list of pbFormulaParam values attached to it. pbAction holds these in EventParameters.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbEventParam : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbEventParam()
        {
            this.FormulaParams = new global::System.Collections.Generic.List<pbFormulaParam>();
        }

        [global::ProtoBuf.ProtoMember(1)]
        public uint Param { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public pbFormulaHandlerType Formula { get; set; }

        /// <summary>
        /// The list is field 4, not 3, and readers and writers must agree on that number.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<pbFormulaParam> FormulaParams { get; private set; }
    }
}
