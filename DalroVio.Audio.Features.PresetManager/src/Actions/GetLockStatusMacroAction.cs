/*
 * Macro step that sends the GetLockStatus command to read a device's preset lock state, and
 * succeeds unless the device rejects it.
 */
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public class GetLockStatusMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        /// <summary>
        /// Runs only on a KAmplifier that supports preset slot locking and otherwise marks the step
        /// skipped, so skip is always the inverse of the return value.
        /// </summary>
        public static bool GetLockStatusMacroActionCanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            skip = !(actionArgs.Target is KAmplifier) || !((KAmplifier)actionArgs.Target).SupportsPresetSlotLocking;
            return !skip;
        }
      
        public override string Description
        {
            get { return m_Description; }
        }

        public GetLockStatusMacroAction()
            : base(new GetLockStatus(),
                  null,
                  true,
                  true,
                  null, 
                  GetLockStatusMacroActionCanExecute,
                  _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Get lock status";
        }
    }
}
