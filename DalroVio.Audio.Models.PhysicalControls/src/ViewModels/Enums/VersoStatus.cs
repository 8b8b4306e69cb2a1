using System.ComponentModel;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels.Enums
{
    /// <summary>
    /// Verso status.
    /// </summary>
    public enum VersoStatus
    {
        /// <summary>
        /// Ready value.
        /// </summary>
        Ready,
        /// <summary>
        /// Alarm value.
        /// </summary>
        Alarm,
        /// <summary>
        /// power warning value.
        /// </summary>
        [Description("Power redundancy warning")]
        PowerRedundancyWarning,
        /// <summary>
        /// The disconnected value.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The virtual value.
        /// </summary>
        Virtual,
        /// <summary>
        /// The backup fault value
        /// </summary>
        [Description("Easy Swap Backup Failed")]
        BackupFault,
        /// <summary>
        /// The high temperature value
        /// </summary>
        [Description("High temperature")]
        HighTemperature,
    }
}
