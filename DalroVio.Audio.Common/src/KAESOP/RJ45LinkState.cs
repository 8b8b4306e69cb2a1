using System.ComponentModel;

namespace DalroVio.Audio.Common.KAESOP
{
    /// <summary>
    /// Work in conjunction with status, it gives an enum description of the rj45 link state.
    /// </summary>
    public enum RJ45LinkState : byte
    {
        /// <summary>
        /// A byte taken from the device status. Any value other than 0, 1 or 2 has no member.
        /// </summary>
        [Description("No link")]
        NoLink = 0, //0
        [Description("Listening")]
        Listening = 1,
        [Description("Active")]
        Active = 2,
        // DalroVio.Audio.Models.Ipal's IPAL models (value not given by the sources).
        [Description("Undefined")]
        Undefined,
        // DalroVio.Audio.Models.Windows.Converters's RJ45 converter's name for NoLink.
        Off = NoLink,
    }
}
