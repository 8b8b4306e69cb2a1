/*
 * Macro step that sends GetLockStatus and is skipped for targets that are not KAmplifiers
 * supporting preset slot locking.
 */
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class GetLockStatusMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        public static bool GetLockStatusMacroActionCanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            // A target that is not a KAmplifier is skipped rather than failed.
            // SetLockStatusMacroAction reuses this same check.
            skip = !(actionArgs.Target is Models.KSeries.KAmplifier) || !((Models.KSeries.KAmplifier)actionArgs.Target).SupportsPresetSlotLocking;
            return !skip;
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public GetLockStatusMacroAction()
            : base(new GetLockStatus(), null, true, true, null, GetLockStatusMacroActionCanExecute, _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Get lock status";
        }
    }
}
