/*
 * Treats an integer index that is kept in step with a remote copy as in sync whenever both the
 * local editable value and the remote value are negative. Both synchronization checks take the
 * base result, apply that rule, and store the new state only when it differs.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer
{
    public class RemoteableFilterIndex : DalroVio.Entities.Components.Base.RemoteableComponent<int>
    {
        #region [Functions]

        /// <summary>
        /// Sets IamLinkable to false for every instance.
        /// </summary>
        public RemoteableFilterIndex(DalroVio.Entities.IComponentContainer cc, IStateDetails<int> sd)
            : base(cc, sd) { IamLinkable = false; }


        protected override StateSynchronization CheckSynchronizationOnEditableStateChange(int newEditableState)
       {
           // Example: editable -1 and remote -3 give Synchronized whatever the base returned,
           // while editable 2 and remote -1 keep the base result.
           var ss = base.CheckSynchronizationOnEditableStateChange(newEditableState);

           // specific case of this class
           ss = (m_EditableState < 0) && (this.RemoteState < 0) ? StateSynchronization.Synchronized : ss;

           if (Synchronization != ss)
           {
               SetSynchronization(ss);
           }

           return ss;
       }

       /// <summary>
       /// Applies the same negative-value rule, but after the remote value changes.
       /// </summary>
       protected override StateSynchronization CheckSynchronizationAfterRemoteStateChange()
       {
           var ss = base.CheckSynchronizationAfterRemoteStateChange();

           // specific case of this class
           ss = (m_EditableState < 0) && (this.RemoteState < 0) ? StateSynchronization.Synchronized : ss;

           if (Synchronization != ss)
           {
               SetSynchronization(ss);
           }

           return ss;
       }


        public override bool SetSynchronization(StateSynchronization value)
        {
            return base.SetSynchronization(value);
        }
        #endregion
    }
}
