using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Components.Base;
using static DalroVio.Entities.Components.Base.LockableRemoteableComponent;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The output equalizer's initialization piece: its register (no details of its own: the model
    /// gives them) and the initialization that creates the channel's filters and the lock of the
    /// equalizer area ("lockingstate", its code and locking sent with the lock command).
    /// </summary>
    public partial class OutputEQ
    {
        static OutputEQ()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
        }

        protected override void InnerInitialize()
        {
            // The filters are added before the base initialization, so it initializes them with
            // the layer.
            InnerInitializeFilters();

            base.InnerInitialize();

            LockingComponent = new LockerComponent<string>(this, GetStateDetails<string>(Common.Components.StateDetailsEnum.LockingCode));
            LockingState = new FireableLockingComponent<string>(LockingComponent, this,
                GetStateDetails<bool>(Common.Components.StateDetailsEnum.LockingArea), SendLockConfig, x => { }, nameof(LockingState));
            // Lock edits are sent to the device only outside initialization.
            LockingState.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AddComponent(LockingState);
        }
    }
}
