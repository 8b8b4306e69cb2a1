#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{
    /// <summary>
    /// Parts of the newer contract that the V1 handler reads on a payload: the metering readings
    /// and the dsp-and-state block of the flow metering. No source gives their field numbers:
    /// they follow ALARM (400) in the order the handler first meets them.
    /// </summary>
    public partial class Payload
    {
        private SpecialAction.MeteringOfFlow.DspAndState _MeteringOfFlowDspAndState;
        [global::ProtoBuf.ProtoMember(401)]
        public SpecialAction.MeteringOfFlow.DspAndState MeteringOfFlowDspAndState
        {
            get { return _MeteringOfFlowDspAndState; }
            set { _MeteringOfFlowDspAndState = value; }
        }

        /// <summary>
        /// Readings of a METERING payload, one key/value a meter reading ("meterids.N...").
        /// </summary>
        [global::ProtoBuf.ProtoMember(402)]
        public global::System.Collections.Generic.List<KeyValuePair> metering_readings { get; set; } = new global::System.Collections.Generic.List<KeyValuePair>();
    }

    /// <summary>
    /// Newer contract: a write can ask the device to apply its values one after the other
    /// (sequential) or all at once (a clone). Field 21 follows values (20).
    /// </summary>
    public partial class Action
    {
        private bool? __pbn__sequential;
        [global::ProtoBuf.ProtoMember(21)]
        public bool sequential
        {
            get { return __pbn__sequential.GetValueOrDefault(); }
            set { __pbn__sequential = value; }
        }
        public bool ShouldSerializesequential() => __pbn__sequential != null;
        public void Resetsequential() => __pbn__sequential = null;
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
