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
        AES3BThroughDSPToOut = 7
    }
}
