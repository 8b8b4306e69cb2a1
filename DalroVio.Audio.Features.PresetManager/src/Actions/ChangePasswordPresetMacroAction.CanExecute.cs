using DalroVio.Audio.Models.KSeries;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    internal partial class ChangePasswordPresetMacroAction
    {
        /// <summary>
        /// Like GetLockStatusMacroActionCanExecute: the password belongs to preset slot locking, so the
        /// action is skipped, not failed, on any target that is not a KAmplifier with slot locking.
        /// </summary>
        public static bool ChangePasswordPresetMacroActionCanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            skip = !(actionArgs.Target is KAmplifier) || !((KAmplifier)actionArgs.Target).SupportsPresetSlotLocking;
            return !skip;
        }
    }
}
