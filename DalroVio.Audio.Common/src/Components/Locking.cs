/*
 * Holds a LockingType setting that can be edited and sent as a command. It also lets subclasses
 * read the lock state of the container that owns the component. The constructors chain to the full
 * one, which passes true as the final base argument.
 */
using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    public class Locking : StandardComponentWithCommandBase<LockingType>
    {
        #region Constructors

        public Locking(IComponentContainer container, IStateDetails<LockingType> stateDetails, InvokeCommandCallback<LockingType> setLockingCallback)
            : this(container, stateDetails, setLockingCallback, null)
        { }

        /// <summary>
        /// Supplies "Locking" as the default name.
        /// </summary>
        public Locking(IComponentContainer container, IStateDetails<LockingType> stateDetails, InvokeCommandCallback<LockingType> setLockingCallback, Func<bool>conditionForSynchronizeOnEditableStateChanging)
            : this(container, stateDetails, setLockingCallback, conditionForSynchronizeOnEditableStateChanging, "Locking")
        { }

        public Locking(IComponentContainer container, IStateDetails<LockingType> stateDetails, InvokeCommandCallback<LockingType> setLockingCallback, Func<bool> conditionForSynchronizeOnEditableStateChanging, string name)
            : base(container, stateDetails, setLockingCallback, conditionForSynchronizeOnEditableStateChanging, name, true)
        { }

        #endregion

        /// <summary>
        /// Reports Unlocked whenever the container does not implement ISupportLocking. Otherwise it
        /// returns that container's Locker.LockerState as it is at the time of the call, since
        /// nothing is cached.
        /// </summary>
        protected LockerStateEnum CheckLockerState()
        {
            LockerStateEnum lockerState = LockerStateEnum.Unlocked;

            if (Container is ISupportLocking lockingContainer)
                lockerState = lockingContainer.Locker.LockerState;

            return lockerState;
        }
    }
}
