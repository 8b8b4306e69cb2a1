/*
 * Builds the command that sends a lock password, reusing the lock state and locked section size
 * reported earlier in the same macro.
 */
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Macroing;
using DalroVio.MVVM;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class SetLockStatusMacroAction : InvokeCommandMacroAction
    {
        private const byte m_MaxLockablePresets = 50;
        private readonly string m_Description;

        /// <summary>
        /// Scans every earlier result, so when several GetLockStatus replies exist the last one
        /// wins; with none, lock state and section size stay 0. The password is passed through
        /// unchanged.
        /// </summary>
        public static Command SetLockStatusCreateCommandCallback(MacroActionArgs actionArgs, int password)
        {
            byte lockstate = 0;
            byte lockedSectionSize = 0;

            foreach (var obj in actionArgs.Results)
            {
                if (obj is DalroVio.Audio.Common.Operations.KFRONT.GetLockStatus)
                {
                    lockstate = ((DalroVio.Audio.Common.Operations.KFRONT.GetLockStatus)obj).LockState;
                    lockedSectionSize = ((DalroVio.Audio.Common.Operations.KFRONT.GetLockStatus)obj).LockedSectionSize;
                }
            }
            return new SetLockStatus(lockstate, lockedSectionSize, password);
        }
     
        public override string Description
        {
            get { return m_Description; }
        }
    }
}
