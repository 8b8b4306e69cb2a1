/*
 * A lockable block that exposes a damping factor, an enable switch and a locking area, each as a
 * component that turns local edits into commands addressed under the block path. The damping
 * factor and enable components are built in the constructor. The locking pair is created later in
 * InnerInitialize, after the base initialization. Enabling the block also resends the current
 * damping factor. The interface members hand out the same concrete components under their
 * interface types.
 */
namespace DalroVio.Audio.Common
{
    using System.Collections.Generic;

    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Extensions;

    using Enable = DalroVio.Audio.Common.Components.Enable;
    using StateDetailsEnum = DalroVio.Audio.Common.Components.StateDetailsEnum;

    public class DampingControlBlock : LockableBlockBase, ISupportEnable, ISupportLockProcessArea, IDampingControl
    {
        #region Commands

        /// <summary>
        /// These are the keys passed to GetStateDetails to fetch state details for this block's
        /// components.
        /// </summary>
        public enum StateDetailsEnum
        {
            DampingFactor,
            LockingArea,
            LockingCode,
            ReqRatio,
            OptCurve,
            Stability
        }

        #endregion

        #region Properties

        /// <summary>
        /// These explicit implementations return the concrete components, so code that works
        /// through IDampingControl edits the same instances.
        /// </summary>
        IEditableComponent<bool> IDampingControl.Enable => Enable;

        ILockableEditableComponent IDampingControl.LockingState => LockingState;

        IEditableComponent<double> IDampingControl.DampingFactor => DampingFactor;

        public Enable Enable { get; private set; }

        public LockerComponent<string> LockingComponent { get; private set; }

        public LockableRemoteableComponent.FireableLockingComponent<string> LockingState { get; private set; }

        public DampingFactor DampingFactor { get; private set; }

        public LockingType TempLocking { get; set; }

        #endregion

        #region BlockSpec

        /// <summary>
        /// A new Set command is built on every read. It targets the block path and leaves the
        /// remaining lock arguments null and the flag false.
        /// </summary>
        public Command InitCommand
        {
            get
            {
                return new SetLockConfigCommand(LockingOperation.Set, this.GetBlockPath(), null, null, null, null, false);
            }
        }
        #endregion

        #region Constructors

        public DampingControlBlock(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public DampingControlBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, null, null)
        {
            // An edit sends SetDoubleValue to "<block path>.DampingFactor". IsNotInitializing is
            // passed in the same way to every component built here.
            DampingFactor = new DampingFactor(this, GetStateDetails<double>(StateDetailsEnum.DampingFactor), x =>
            {
                InvokeCommand(new SetDoubleValue(x, this.GetBlockPath() + ".DampingFactor"));
            }, IsNotInitializing);
            AddComponent(DampingFactor);

            // DampingFactor must already exist when this callback runs, because enabling reads its
            // value.
            Enable = new Enable(this, GetStateDetails<bool>(DalroVio.Audio.Common.Components.StateDetailsEnum.Enable), x =>
            {
                InvokeCommand(new SetEnable(x, this.GetBlockPath() + ".Enable", Enable.EditableState));
                if (x)
                {
                    // After enabling, this resends the decoded damping factor so the value is
                    // applied together with the new enable state.
                    DampingFactor.InvokeCommand(DampingFactor.DecodedEditableState);
                }
            }, IsNotInitializing);
            AddComponent(Enable);
        }
        #endregion

        protected override string GetContainerDescription()
        {
            return "The Active DampingControl™";
        }

        /// <summary>
        /// The locking components are created after base.InnerInitialize rather than in the
        /// constructor. LockingComponent must come first because LockingState wraps it.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            LockingComponent = new LockerComponent<string>(this, GetStateDetails<string>(StateDetailsEnum.LockingCode));
            LockingState = new LockableRemoteableComponent.DefaultLockableComponent(LockingComponent, this,
                GetStateDetails<bool>(StateDetailsEnum.LockingArea), x =>
                {
                    // The Lock command carries the editable locking value and the code returned by
                    // GetValidCode. Calling GetValidCode needs a cast to the concrete
                    // DefaultLockableComponent, which goes through object.
                    InvokeCommand(new SetLockConfigCommand(LockingOperation.Lock, this.GetBlockPath(), LockingState.EditableLocking, ((LockableRemoteableComponent.DefaultLockableComponent)(object)LockingState).GetValidCode(), null, null, false));
                }, x => { });
            // Synchronization on editable-state changes is requested with the same
            // IsNotInitializing check the other components use.
            LockingState.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AddComponent(LockingState);
        }

    }
}
