using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Combo box options for preset protection modes.
    /// </summary>
    public enum PresetProtection : short
    {
        /// <summary>
        /// Values 1 to 9 are undefined, and None is 0x0A.
        /// </summary>
        [Description("Undefined")]
        Undefined = 0,
        [Description("None")]
        None = 0x0A,
    }
}
