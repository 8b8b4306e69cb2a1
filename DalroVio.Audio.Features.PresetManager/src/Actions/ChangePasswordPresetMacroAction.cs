/*
 * Macro step that sends a ChangePasswordPreset command built from the old and new password, and
 * succeeds unless the device reply holds a ReportReject.
 */
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    internal partial class ChangePasswordPresetMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        public override string Name
        {
            get { return "Change password preset"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        /// <summary>
        /// The description is fixed and never includes either password; whether the step runs is
        /// decided by ChangePasswordPresetMacroActionCanExecute.
        /// </summary>
        public ChangePasswordPresetMacroAction(int oldPassword, int newPassword)
            : base(new ChangePasswordPreset(oldPassword, newPassword),
                  null,
                  true,
                  true,
                  null, 
                  ChangePasswordPresetMacroActionCanExecute,
                  _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Change presets lock password";
        }
    }
}
