/*
 * Macro step that sends SetLockStatus. Both constructors share GetLockStatusMacroAction's check,
 * so targets other than slot-locking KAmplifiers are skipped, and both succeed unless the reply is
 * a rejection. The password-only form leaves command creation to
 * SetLockStatusCreateCommandCallback at execution time.
 */
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Entities;
using DalroVio.Macroing;
using System;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class SetLockStatusMacroAction : InvokeCommandMacroAction
    {
        private const byte m_MaxLockablePresets = 50;
        private readonly string m_Description;

        /// <summary>
        /// Changes only the password: lock state and locked section size come from the last
        /// GetLockStatus result when the command is created.
        /// </summary>
        public SetLockStatusMacroAction(int password)
            : base("SetLockStatus", actionArgs => SetLockStatusCreateCommandCallback(actionArgs, password), null, true, true, null,
                  GetLockStatusMacroAction.GetLockStatusMacroActionCanExecute, _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Set lock status";
        }

        /// <summary>
        /// Sets the lock state, the number of locked preset slots and the password.
        /// </summary>
        public SetLockStatusMacroAction(byte lockState, byte lockedSectionSize, int password)
            : base(new SetLockStatus(lockState, lockedSectionSize, password), null, true, true, null,
                  GetLockStatusMacroAction.GetLockStatusMacroActionCanExecute, _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Set lock status";
        }

        /// <summary>
        /// Scans every earlier result. When there are several GetLockStatus replies, the last one
        /// wins; when there are none, both values stay 0, so the command is sent with lock state 0
        /// and section size 0.
        /// </summary>
        public static Command SetLockStatusCreateCommandCallback(MacroActionArgs actionArgs, int password)
        {
            byte lockState = 0;
            byte lockedSectionSize = 0;
            foreach (Object o in actionArgs.Results)
            {
                // This is the reply operation type, not the command type of the same name, which
                // is why the names are fully qualified.
                if (o is Audio.Common.Operations.KFRONT.GetLockStatus)
                {
                    lockState = ((Audio.Common.Operations.KFRONT.GetLockStatus)o).LockState;
                    lockedSectionSize = ((Audio.Common.Operations.KFRONT.GetLockStatus)o).LockedSectionSize;
                }
            }
            return new Audio.Common.Commands.KFRONT.SetLockStatus(lockState, lockedSectionSize, password);
        }

        public override string Description
        {
            get { return m_Description; }
        }
    }
}
