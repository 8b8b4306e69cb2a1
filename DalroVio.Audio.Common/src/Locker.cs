/*
 * Holds a lock code for a block: a locally entered code and a remotely reported one, plus an
 * Enable component created during initialization. A change to either code cascades notifications
 * to LockerState and IsUnlocked so bindings refresh together. Unlock sends its command only when
 * the local code matches the remote one. Lock sends the local code and the lock request as one
 * aggregated command. The remote-code subscription made in the constructor is removed in
 * DisposeComponents.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Network;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common
{
    public class Locker<T> : BlockBase, ILocker<T>
    {
        #region Fields

        public Enable Enable { get; private set; }

        private T m_LocalCode;
        private RemoteComponent<T> m_RemoteCode;
        private bool m_isLockingManagementModeActive;
        private LockerStateEnum m_LockerState = LockerStateEnum.Unlocked;

        #endregion

        #region C'tors

        public Locker(string blockId, IList<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
        {
            // The remote code starts at default(T), e.g. null for a reference type or 0 for int.
            m_RemoteCode = new RemoteComponent<T>(this, new StateDetails<T>(default(T)));
            m_RemoteCode.PropertyChanged += m_RemoteCode_PropertyChanged;
        }

        #endregion

        #region Private Member Functions

        /// <summary>
        /// Only RemoteState changes matter; other property changes on the remote component are
        /// ignored.
        /// </summary>
        private void m_RemoteCode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RemoteCode.RemoteState))
            {
                //Notify change to all the property that strictly depends on RemoteState
                OnPropertyChanged(nameof(RemoteCode));
                OnPropertyChanged(nameof(LockerState));
                OnPropertyChanged(nameof(IsUnlocked));
            }
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // Enable is built here rather than in the constructor, so it is null until
            // InnerInitialize runs; its delegate sends SetEnable to the block path plus ".Enable".
            Enable = new Enable(this, this.GetStateDetails<bool>(StateDetailsEnum.Enable), (x => { InvokeCommand(new SetEnable(x, this.GetBlockPath() + "." + nameof(Enable))); }), IsNotInitializing, nameof(Enable));
            AddComponent(Enable);
        }

        #endregion

        #region Public Member Functions

        #region Properties

        public LockerStateEnum LockerState { get { return m_LockerState; } }
        public RemoteComponent<T> RemoteCode { get { return m_RemoteCode; } }
        public T LocalCode
        {
            get { return m_LocalCode; }
            set
            {
                var old = m_LocalCode;
                m_LocalCode = value;
                // A null-aware inequality test: it notifies on null to value, value to null and
                // value to a different value; assigning an equal value raises nothing.
                if ((old == null && m_LocalCode != null) || (old != null && !old.Equals(m_LocalCode)))
                {
                    //Notify change to all the property that strictly depends on Local Code
                    OnPropertyChanged(nameof(LocalCode));
                    OnPropertyChanged(nameof(LockerState));
                    OnPropertyChanged(nameof(IsUnlocked));
                }
            }
        }

        public bool IsUnlocked { get { return LockerState == LockerStateEnum.Unlocked; } }

        #endregion

        public void Unlock()
        {
            // Match rule: both codes null, or the local code Equals the remote one; a null local
            // code with a non-null remote never matches. On a mismatch nothing is sent and nothing
            // reports the failure.
            if ((m_LocalCode == null && m_RemoteCode.RemoteState == null) || (m_LocalCode != null && m_LocalCode.Equals(m_RemoteCode.RemoteState)))
            {
                InvokeCommand(new SetLockerUnlocked(this.GetBlockPath()));
            }
        }

        public void Lock()
        {
            // The code and the lock request travel in one aggregated command, with the code listed
            // first.
            InvokeCommand(new AggregatedCommand(new SetLockerCode<T>(m_LocalCode, this.GetBlockPath()), new SetLockerLocked(this.GetBlockPath())));
        }

        /// <summary>
        /// Sends a new code to the device without locking; LocalCode is left as it was.
        /// </summary>
        public void SetLockingCode(T value)
        {
            InvokeCommand(new SetLockerCode<T>(value, this.GetBlockPath()));
        }

        #region ILockingManagementModeProvider

        public bool IsLockingManagementModeActive
        {
            get { return m_isLockingManagementModeActive; }
            set
            {
                // Equal values return early, so no redundant change notification is raised.
                if (value == m_isLockingManagementModeActive) return;
                m_isLockingManagementModeActive = value;
                OnPropertyChanged(nameof(IsLockingManagementModeActive));
            }
        }

        #endregion ILockingManagementModeProvider

        #endregion Public Member Functions

        #region Overriden Members

        protected override void DisposeComponents()
        {
            // Detaches the handler subscribed in the constructor before the base disposes
            // components.
            m_RemoteCode.PropertyChanged -= m_RemoteCode_PropertyChanged;

            base.DisposeComponents();
        }

        #endregion Overriden Members
    }
}
