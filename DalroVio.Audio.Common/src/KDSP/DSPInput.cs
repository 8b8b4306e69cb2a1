using System.ComponentModel;
namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Combo box options for channel input.
    /// </summary>
    public enum DSPInput : short
    {
        /// <summary>
        /// Values after AES3 are implicit: AUX is 2, Network is 3 and Mute is 4.
        /// </summary>
        [Description("Analogical")]
        Analogical = 0,
        [Description("AES3")]
        AES3 = 1,
        [Description("AUX")]
        AUX,
        [Description("Network")]
        Network,
        [Description("Mute")]
        Mute
    }
}
