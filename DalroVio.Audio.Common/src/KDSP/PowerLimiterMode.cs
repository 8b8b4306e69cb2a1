using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// KDSP power limiter mode channel parameter.
    /// </summary>
    public enum PowerLimiterMode : byte
    {
        /// <summary>
        /// Values 0 to 2 are the mode stored under PowerLimiterParameter.Mode.
        /// </summary>
        [Description("Power vs V @ 8Ohm")]
        PowerVsVoltageAt8Ohm = 0,
        [Description("TruePower™")]
        TruePower = 1,
        [Description("Power vs I @ 8Ohm")]
        PowerVsCurrentAt8Ohm = 2,
        // DalroVio.Audio.Extensions.GreyBoxes's grey-box helper: the RMS limiter mode (value not given by the sources).
        RMS
    }
}
