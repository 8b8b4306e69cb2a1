/*
 * Enumerations for the test plan. OperationType tags each catalogue operation with the device
 * family or instrument it belongs to. The other enums cover supply voltage, discovery scope and
 * channel, and audio input and AES3 switch routing. Several members carry Description attributes
 * from System.ComponentModel that hold display text.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Test.TestPlanSmall
{
    public enum OperationType
    {
        Generic=0,
        AMP_Generic = 1,
        AMP_M = 2,
        AMP_K = 3,
        AMP_X = 4,
        AMP_LOTO = 5,
        AMP_MEZZO = 6,
        AMP_WFS = 7,
        AMP_LITEMOD = 8,
        PSU = 9,
        HV = 10,
        CC = 11,
        APx500 = 12,
        EIGHTCHHGT = 13
    }

    public enum enSupplyVoltage
    {
        VAC_NONE = 0,
        VAC_115= 115,
        /// <summary>
        /// VAC_240 holds 230, so casting it to int gives 230, not 240.
        /// </summary>
        VAC_240 = 230
    }

    public enum enDiscoveryMode
    {
        SINGLE_DUT = 0,
        ALL_LOADED_DUTS = 1
    }

    public enum enDiscoveryChannels
    {
        RS_485 = 0,
        NETWORK = 1,
        BOTH = 2
    }

    /// <summary>
    /// Values are 0, 2 and 4, not consecutive; casting 1 or 3 to InputRouting yields a value with
    /// no named member.
    /// </summary>
    public enum InputRouting
    {
        [Description("From analogical input")]
        Analogical = 0,
        [Description("From AES3 input")]
        AES3 = 2,
        [Description("From network input")]
        Network = 4,
    }

    public enum SwitchBehaviour
    {
        [Description("Repeater")]
        Repeater = 0,
        [Description("Forward AES3 Rear XLR (CH2) to AES3 A, repeater on AES3 B")]
        XLRToAES3A = 1,
        [Description("Forward AES3 Rear XLR (CH2) to AES3 B, repeater on AES3 A")]
        XLRToAES3B = 2,
        [Description("Forward AES3 Rear XLR (CH2) to both AES3 A and AES3 B")]
        XLRToAES3AB = 3
    }

    public enum AES3InputRouting
    {
        [Description("AES3 Rear XLR")]
        RearAES3 = 0,
        [Description("AES3 A")]
        AES3A = 1,
        [Description("AES3 B")]
        AES3B = 2,
    }
}
