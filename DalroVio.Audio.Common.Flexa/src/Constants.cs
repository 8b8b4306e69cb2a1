namespace DalroVio.Audio.Common.Flexa
{
    /// <summary>
    /// Fixed name length and the setting keys used to look up device values.
    /// </summary>
    public class Constants
    {
        public const int NAME_SIZE = 15;
        /// <summary>
        /// Used as the dictionary key by GetMacAddressOperation, so renaming it breaks that lookup.
        /// </summary>
        public const string MAC_ADDRESS_PATH = @"flexa.macaddress";
        public const string STANDBY_PATH = @"flexa.general.standby";
        public const string FIRMWARE_PATH = @"flexa.firmware";
        public const string NAME_PATH = @"flexa.name";
        public const string SERIAL_PATH = @"flexa.serialnumber";
        public const string NUMBEROFCHANNELS_PATH = @"flexa.numberofchannels";

        /// <summary>
        /// Keys of the flow limiter meters and of the conform dsp-and-state block of a metering
        /// event. No source gives their texts: each holds its own name.
        /// </summary>
        public static class FlexaKeys
        {
            public const string FlowLimiterClipping = nameof(FlowLimiterClipping);
            public const string FlowLimiterLimit = nameof(FlowLimiterLimit);
            public const string FlowLimiterOogcOutgoing = nameof(FlowLimiterOogcOutgoing);
            public const string FlowLimiterClippingActive = nameof(FlowLimiterClippingActive);
            public const string FlexaConformDspAndStateFlowStateOutputLevel = nameof(FlexaConformDspAndStateFlowStateOutputLevel);
            public const string FlexaConformDspAndStateFlowStateOogcHigh = nameof(FlexaConformDspAndStateFlowStateOogcHigh);
            public const string FlexaConformDspAndStateFlowStateClipping = nameof(FlexaConformDspAndStateFlowStateClipping);
            public const string FlexaConformDspAndStateFlowDspOogcHighLimit = nameof(FlexaConformDspAndStateFlowDspOogcHighLimit);
            public const string FlexaConformDspAndStateFlowDspClippingPresence = nameof(FlexaConformDspAndStateFlowDspClippingPresence);
            public const string FlexaConformDspAndStatePrefix = nameof(FlexaConformDspAndStatePrefix) + ".";

            /// <summary>
            /// The conform block's state and dsp keys met so far: bare key to the prefixed key of
            /// its meter.
            /// </summary>
            public static class FlexaConformDspAndState
            {
                public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> State = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
                public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> Dsp = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
            }
        }

        /// <summary>
        /// Prefixes of event keys. No source gives the text: it holds its own name.
        /// </summary>
        public static class FlexaConstants
        {
            public const string FlexaEventPrefixMeter = nameof(FlexaEventPrefixMeter) + ".";
        }
    }
}
