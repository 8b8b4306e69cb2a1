using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    internal partial class ChangePasswordPresetMacroAction
    {
        /// <summary>
        /// The password belongs to preset slot locking, so the step is skipped, not failed, on the
        /// same targets as the lock-status read: anything but a K amplifier with slot locking.
        /// </summary>
        public static bool ChangePasswordPresetMacroActionCanExecute(MacroActionArgs actionArgs, out bool skip)
        {
            return GetLockStatusMacroAction.GetLockStatusMacroActionCanExecute(actionArgs, out skip);
        }
    }
}
