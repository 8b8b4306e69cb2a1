/*
 * Base for blocks that can be locked: it owns a Locking component wired to send SetLocking
 * commands, and it resolves which locker governs the block. Locker resolution prefers the block's
 * own m_locker but defers to the parent when that locker is missing or its Enable editable state
 * is false. Repeated through parents that also support locking, this walks up the tree. The
 * Locking component is created once during InnerInitialize, after base initialization, through an
 * overridable factory.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System.Collections.Generic;
using System.ComponentModel;
using Locking = DalroVio.Audio.Common.Components.Locking;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common
{
    public abstract class LockableBlockBase :
        BlockBase,
        ILockableBlock
    {
        /// <summary>
        /// Assigned by subclasses; may stay null, in which case Locker asks the parent.
        /// </summary>
        protected ILocker m_locker;

        /// <summary>
        /// False when no locker resolves; otherwise it mirrors whichever locker Locker picks,
        /// possibly an ancestor's.
        /// </summary>
        public bool IsLockingManagementModeActive => Locker != null
            ? Locker.IsLockingManagementModeActive
            : false;

        #region SupportLocking

        public Locking Locking { get; private set; }

        ILocker ISupportLocking.Locker => Locker;

        public ILocker Locker
        {
            get
            {
                var result = m_locker;

                // If the parent does not support locking, the disabled local locker (or null) is
                // still returned.
                if (result == null || result.Enable.EditableState == false)
                {
                    if (Parent != null && Parent is ISupportLocking)
                    {
                        result = ((ISupportLocking)Parent).Locker;
                    }
                }

                return result;
            }
        }

        #endregion

        protected LockableBlockBase(string blockId, IComponentContainer parent) : this(blockId, null, parent)
        {
        }

        protected LockableBlockBase(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, string name = null, string description = null) : base(blockId, components, parent, name, description)
        {
        }

        protected virtual Locking CreateLockingComponent()
        {
            // The explicit cast requires the Locking details to be EnumerableStateDetails; any
            // other details type throws InvalidCastException here.
            var stateDetails = (EnumerableStateDetails<LockingType>)this.GetStateDetails<LockingType>(Components.StateDetailsEnum.Locking);
            return new Locking(this, stateDetails, LockingInvokeCommand, IsNotInitializing, nameof(Locking));
        }

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            if (Locking == null)
            {
                //There's no reason to recreate the locking object in inhetired locking blocks.
                //CreateLockingComponent can be overridden if needed.
                Locking = CreateLockingComponent();
                // An override may return null to opt out of locking; then nothing is added.
                if (Locking != null) AddComponent(Locking);
            }
        }

        public virtual void LockingInvokeCommand(LockingType value)
        {
            // The command targets the block path plus ".Locking", matching the component name.
            InvokeCommand(new SetLocking(value, this.GetBlockPath() + "." + nameof(Locking)));
        }
    }
}
