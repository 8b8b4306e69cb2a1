#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace Flexa.Protocol
{
    public partial class SpecialAction
    {
        /// <summary>
        /// Flow metering of the newer contract. Key names the meter blocks and their readings, as
        /// the V1 handler hands them on; DspAndState is the block that tells which limiter states
        /// a METERING payload carries. No source gives the block ids or the field numbers: they
        /// are numbered in the order the handler first meets them.
        /// </summary>
        [global::ProtoBuf.ProtoContract()]
        public class MeteringOfFlow : global::ProtoBuf.IExtensible
        {
            private global::ProtoBuf.IExtension __pbn__extensionData;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

            public static class Key
            {
                public static class Meterids
                {
                    /// <summary>
                    /// Block id of the meter ids block.
                    /// </summary>
                    public const int Id = 0;

                    [global::ProtoBuf.ProtoContract()]
                    public enum InputBuffer
                    {
                        [global::ProtoBuf.ProtoEnum(Name = @"CURRENTLEVEL")]
                        Currentlevel,
                        [global::ProtoBuf.ProtoEnum(Name = @"OVERRUN_COUNTER")]
                        OverrunCounter,
                        [global::ProtoBuf.ProtoEnum(Name = @"UNDERRUN_COUNTER")]
                        UnderrunCounter,
                        [global::ProtoBuf.ProtoEnum(Name = @"INPUT_LOCKED")]
                        InputLocked,
                    }

                    public static class Statecontrol
                    {
                        /// <summary>
                        /// Block id of the state control block (DspAndState.Id).
                        /// </summary>
                        public const int Id = 1;

                        /// <summary>
                        /// Which limiter states the block asserts (DspAndState.assertsControl).
                        /// </summary>
                        [global::ProtoBuf.ProtoContract()]
                        public enum AssertsControl
                        {
                            [global::ProtoBuf.ProtoEnum(Name = @"NO_OPTION")]
                            NoOption,
                            [global::ProtoBuf.ProtoEnum(Name = @"DIRECTIONAL_METERS")]
                            DirectionalMeters,
                            [global::ProtoBuf.ProtoEnum(Name = @"FLEXACONFORMFORCELINK")]
                            Flexaconformforcelink,
                        }
                    }
                }
            }

            /// <summary>
            /// The dsp-and-state block: its block id, the asserts control and the limiter states
            /// present. A state or dsp field the device leaves out is not asserted.
            /// </summary>
            [global::ProtoBuf.ProtoContract()]
            public class DspAndState : global::ProtoBuf.IExtensible
            {
                private global::ProtoBuf.IExtension __pbn__extensionData;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

                [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
                public int Id { get; set; }

                [global::ProtoBuf.ProtoMember(2)]
                public int assertsControl { get; set; }

                private float? __pbn__state_outputLevel;
                [global::ProtoBuf.ProtoMember(3)]
                public float state_outputLevel
                {
                    get { return __pbn__state_outputLevel.GetValueOrDefault(); }
                    set { __pbn__state_outputLevel = value; }
                }
                public bool ShouldSerializestate_outputLevel() => __pbn__state_outputLevel != null;
                public void Resetstate_outputLevel() => __pbn__state_outputLevel = null;

                private float? __pbn__state_limiterThreshold;
                [global::ProtoBuf.ProtoMember(4)]
                public float state_limiterThreshold
                {
                    get { return __pbn__state_limiterThreshold.GetValueOrDefault(); }
                    set { __pbn__state_limiterThreshold = value; }
                }
                public bool ShouldSerializestate_limiterThreshold() => __pbn__state_limiterThreshold != null;
                public void Resetstate_limiterThreshold() => __pbn__state_limiterThreshold = null;

                private bool? __pbn__dsp_outOfGraphCurveLimiter;
                [global::ProtoBuf.ProtoMember(5)]
                public bool dsp_outOfGraphCurveLimiter
                {
                    get { return __pbn__dsp_outOfGraphCurveLimiter.GetValueOrDefault(); }
                    set { __pbn__dsp_outOfGraphCurveLimiter = value; }
                }
                public bool ShouldSerializedsp_outOfGraphCurveLimiter() => __pbn__dsp_outOfGraphCurveLimiter != null;
                public void Resetdsp_outOfGraphCurveLimiter() => __pbn__dsp_outOfGraphCurveLimiter = null;

                private bool? __pbn__dsp_clippingInPresence;
                [global::ProtoBuf.ProtoMember(6)]
                public bool dsp_clippingInPresence
                {
                    get { return __pbn__dsp_clippingInPresence.GetValueOrDefault(); }
                    set { __pbn__dsp_clippingInPresence = value; }
                }
                public bool ShouldSerializedsp_clippingInPresence() => __pbn__dsp_clippingInPresence != null;
                public void Resetdsp_clippingInPresence() => __pbn__dsp_clippingInPresence = null;
            }
        }
    }
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
