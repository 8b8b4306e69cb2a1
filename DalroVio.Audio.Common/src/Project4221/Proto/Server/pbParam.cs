/*
 * One trigger input as a protobuf-net message: hardware input ids, a pbFormulaTriggerType, a
 * resend threshold and a list of formula parameters. pbEventsTrigger collects these in Params.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Project4221.Proto.Server
{
    [global::ProtoBuf.ProtoContract()]
    public class pbParam : global::ProtoBuf.IExtensible
    {
        private global::ProtoBuf.IExtension __pbn__extensionData;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        public pbParam()
        {
            this.FormulaParams = new global::System.Collections.Generic.List<pbFormulaParam>();
        }

        /// <summary>
        /// The ids are sent packed under the proto name HwInputId. The array is null until
        /// assigned, and while it is null field 1 is not written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name = @"HwInputId", IsPacked = true)]
        public uint[] HwInputIds { get; set; }

        [global::ProtoBuf.ProtoMember(2)]
        public pbFormulaTriggerType Formula { get; set; }

        [global::ProtoBuf.ProtoMember(3)]
        public float ResendThreshold { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public global::System.Collections.Generic.List<pbFormulaParam> FormulaParams { get; private set; }
    }
}
