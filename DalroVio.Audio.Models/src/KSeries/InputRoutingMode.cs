using System.ComponentModel;

namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// It contains the available Input routing
    /// </summary>
    public enum InputRoutingMode : byte
    {
        /// <summary>
        /// Analog to OUT routing
        /// </summary>
        [Description("ANALOG -> OUT")]
        AnalogToOut = 0,

        /// <summary>
        /// Analog through AuraDSP to OUT routing
        /// </summary>
        [Description("ANALOG -> DSP -> OUT")]
        AnalogThroughDSPToOut = 1,

        /// <summary>
        /// Rear AES3 to OUT routing
        /// </summary>
        [Description("AES3 Rear -> OUT")]
        RearAES3ToOut = 2,

        /// <summary>
        /// Rear AES3 through AuraDSP to OUT routing
        /// </summary>
        [Description("AES3 Rear -> DSP -> OUT")]
        RearAES3ThroughDSPToOut = 3,

        /// <summary>
        /// Front AES3 A to OUT routing
        /// </summary>
        [Description("AES3 A -> OUT")]
        AES3AToOut = 4,

        /// <summary>
        /// Front AES3 A through AuraDSP to OUT routing
        /// </summary>
        [Description("AES3 A -> DSP -> OUT")]
        AES3AThroughDSPToOut = 5,

        /// <summary>
        /// Front AES3 B to OUT routing
        /// </summary>
        [Description("AES3 B -> OUT")]
        AES3BToOut = 6,

        /// <summary>
        /// Front AES3 B through AuraDSP to OUT routing
        /// </summary>
        [Description("AES3 B -> DSP -> OUT")]
        AES3BThroughDSPToOut = 7,

        // Modes the routing template selector and the K amplifier's routing list name; the sources
        // give no values, so they follow in the order those callers name them.
        RearAnalog,
        FrontHiROAnalog,
        FrontAES3,
        RearAES3,
        NetMDL,
        NetViDi,
        NetCobranet,
        NetDante,
        Off,
        All,
        BridgeL,
        BridgeR,
        AESOP,
        RA,
        RB,
        RAB,

        // The routing choices DalroVio.Audio.Models.KSeries.UI's InputRoutingModeTemplateSelector offers (values not given by
        // the sources: numbered in the order it meets them).
        Auto,
        Analog,
        Aes3_1,
        Aes3_2,
        Network,
        Network_SBD_1,
        Network_SBD_2,
        Network_SBL,

        // Another version's names of the eight routing values above, as DalroVio.Audio.Models.KSeries.UI's
        // InputRoutingModeMultiConverter reads them: even values go straight to the output, odd
        // ones through the KDSP; 0-1 analog, 2-3 the second analog input (KDSP) or KAESOP input 1,
        // 4-5 KAESOP input 2, 6-7 the KAESOP loop-through.
        Analog_Input1 = AnalogToOut,
        Analog_KDSP1 = AnalogThroughDSPToOut,
        Analog_Input2 = RearAES3ToOut,
        Analog_KDSP2 = RearAES3ThroughDSPToOut,
        KAESOP_Input1 = RearAES3ToOut,
        KAESOP_Input1_KDSP = RearAES3ThroughDSPToOut,
        KAESOP_Input2 = AES3AToOut,
        KAESOP_Input2_KDSP = AES3AThroughDSPToOut,
        KAESOP_Loopback = AES3BToOut,
        KAESOP_Loopback_KDSP = AES3BThroughDSPToOut
    }
}
