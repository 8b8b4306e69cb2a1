using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// KDSP parameters collection.
    /// </summary>
    public enum ParametersGroupType : ushort
    {
        /// <summary>
        /// Channel parameters
        /// </summary>
        [Description("Channel parameters")]
        Channel = 0xFACE,

        /// <summary>
        /// Common parameters
        /// </summary>
        [Description("Common parameters")]
        Common = 0xFADE
    }
}
