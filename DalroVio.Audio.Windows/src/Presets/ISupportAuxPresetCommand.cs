using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Presets
{
    /// <summary>
    /// Builds and runs the preset command started by an aux or bypass module event.
    /// </summary>
    public interface ISupportAuxPresetCommand
    {

        /// <summary>
        /// Gets the aux preset command.
        /// Most of the startup functionality of the aux input does not correspond to the "real physical" behavior.
        /// Every time the amplifier powers up or the user changes the aux module or the toggle bypass, a reset bypass event is sent
        /// notifying the presence of a bypass module in case this module requires a preset to be loaded.
        /// If bypass module has a preset associated, the pre programmed preset is loaded.
        /// If this module has not a  preset associated it depends:
        ///  - Power up or toggling the bypass input: the last preset active  is loaded.
        ///  - Deselecting the bypass selected module: no command is sent
        ///
        /// Only One action determines a change in this "virtual conditions":
        /// The load of a preset triggered by a control: when this happens it is memorized the association of the loaded preset to the
        /// active bypass module to prevent that the same preset will get loaded by the reset bypass".
        ///
        ///  Note: re-selecting the bypass module after this "virtual conditions has been activated" will force the inverse behaviour.
        /// A preset will not get load but the last preset active will be recalled.
        /// </summary>
        /// <param name="status">The status.</param>
        Command GetAuxPresetCommand(AudioSystemStatusEntity status);

        /// <summary>
        /// Invokes the preset aux command.
        /// </summary>
        /// <param name="command">The command.</param>
        void InvokePresetAuxCommand(Command command);
    }
}
