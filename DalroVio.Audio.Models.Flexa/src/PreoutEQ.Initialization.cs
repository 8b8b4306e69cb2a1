using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using static DalroVio.Entities.Components.Base.LockableRemoteableComponent;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// The pre-output equalizer's initialization piece: the lock of the equalizer area
    /// ("lockingstate", its code and locking), sent to the device as a global lock configuration.
    /// </summary>
    public partial class PreoutEQ
    {
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            LockingComponent = new LockerComponent<string>(this, GetStateDetails<string>(Common.Components.StateDetailsEnum.LockingCode));
            LockingState = new FireableLockingComponent<string>(LockingComponent, this,
                GetStateDetails<bool>(Common.Components.StateDetailsEnum.LockingArea), SendGlobalLockConfig, x => { }, nameof(LockingState));
            // Lock edits are sent to the device only outside initialization.
            LockingState.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AddComponent(LockingState);
        }
    }
}
