using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class SetLockStatusMacroAction
    {
        /// <summary>
        /// Changes only the password: lock state and locked section size come from the last
        /// GetLockStatus result when the command is created (SetLockStatusCreateCommandCallback).
        /// </summary>
        public SetLockStatusMacroAction(int password)
            : base("SetLockStatus",
                  actionArgs => SetLockStatusCreateCommandCallback(actionArgs, password),
                  null,
                  true,
                  true,
                  null,
                  GetLockStatusMacroAction.GetLockStatusMacroActionCanExecute,
                  _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Set lock status";
        }

        /// <summary>
        /// Sets the lock state, the number of locked preset slots and the password; a rejected reply
        /// counts as failure, like the other lock actions.
        /// </summary>
        public SetLockStatusMacroAction(byte lockState, byte lockedSectionSize, int password)
            : base(new SetLockStatus(lockState, lockedSectionSize, password),
                  null,
                  true,
                  true,
                  null,
                  GetLockStatusMacroAction.GetLockStatusMacroActionCanExecute,
                  _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Set lock status";
        }
    }
}
