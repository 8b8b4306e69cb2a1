/*
 * Wraps a ChangePasswordPreset command, built from the old and new integer passwords, as a macro
 * action with a fixed name and description.
 */
using DalroVio.Audio.Common.Commands.KFRONT;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    internal partial class ChangePasswordPresetMacroAction : Macroing.InvokeCommandMacroAction
    {
        private readonly string m_Description;

        public override string Name => "Change password preset";
        public override string Description => m_Description;

        /// <summary>
        /// Both passwords go straight into the command. The base constructor also receives the
        /// can-execute delegate and the result check named on the next line.
        /// </summary>
        public ChangePasswordPresetMacroAction(int oldPassword, int newPassword)
            : base(new ChangePasswordPreset(oldPassword, newPassword), null, true, true, null, ChangePasswordPresetMacroActionCanExecute, _Helper.HasSucceededIfNotRejected, -1)
        {
            m_Description = "Change presets lock password";
        }
    }
}
