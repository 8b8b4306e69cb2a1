using System.ComponentModel;

namespace DalroVio.Audio.Common.KDSP
{
    /// <summary>
    /// Combo box option for no link on AES3 input.
    /// </summary>
    public enum AES3NoLinkBehaviour : short
    {
        /// <summary>
        /// Value 1 is not defined. The values match the AES3NoLinkBehaviour common parameter (0 or
        /// 2).
        /// </summary>
        [Description("Mute")]
        Mute = 0,
        [Description("Analog (CH1)")]
        AnalogCH1 = 2,
        [Description("Free programmable")]
        FreeProg = 3,
        // The name DalroVio.Audio.Models.Windows.Converters's no-link behaviour converter gives FreeProg (DalroVio.Audio.Models's copy of it reads FreeProg).
        StopTrasmittingOnRemoteControl = FreeProg,
    }

}
