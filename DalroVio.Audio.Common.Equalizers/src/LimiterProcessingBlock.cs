using System;
using System.Collections.Generic;

using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Globalization;
using LockerComponent = DalroVio.Entities.Components.Base.LockerComponent<string>;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Base type of the limiter processing blocks.
    /// It can't be created directly: a derived limiter type has to be used.
    /// </summary>
    public abstract class LimiterProcessingBlock : BaseLimiterProcessingBlock, ISupportLockProcessArea
    {
        #region Public properties

        //************* Frequency Shaping

        public bool UseFreqShaping { get; set; }

        /// <summary>
        /// Second line shown under the limiter's description.
        /// </summary>
        public string SubDescription { get; set; }

        public FrequencyShapingEQ FreqShapingEq { get; private set; }

        //************* Locking Area

        public LockingType TempLocking { get; set; }

        //************* Linked Connections

        public DalroVio.Audio.Common.Components.Meter LinkedMeter { get; set; }
        public DalroVio.Audio.Common.Components.Meter LinkedGainReduction { get; set; }

        public LockerComponent LockingComponent { get; private set; }
        public LockableRemoteableComponent.FireableLockingComponent<string> LockingState { get; private set; }

        /// <summary>
        /// Whether the limiter is shown (kept in the status, not sent to the device); a derived
        /// limiter turns it on when it is enabled.
        /// </summary>
        public EditableComponent<bool> IsVisible { get; private set; }

        #endregion

        #region Constructors

        protected LimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain = false, bool useFreqShaping = false)
            : this(blockId, null, parent, useGain, useFreqShaping)
        {
        }

        /// <param name="blockId">Processing block base constructor parameter</param>
        /// <param name="components">Processing block base constructor parameter</param>
        /// <param name="parent">Processing block base constructor parameter</param>
        /// <param name="useGain">If the derived block has a Gain stage this argument needs to be true</param>
        protected LimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain = false, bool useFreqShaping = false)
            : base(blockId, components, parent)
        {
            // These are set before the frequency-shaping block is created, so the check below sees
            // the constructor argument.
            UseGain = useGain;
            UseFreqShaping = useFreqShaping;

            IsVisible = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(IsVisible) };
            AddComponent(IsVisible);

            if (UseFreqShaping)
            {
                FreqShapingEq = new FrequencyShapingEQ("Eq", this);
                AddBlock(FreqShapingEq);
            }
        }

        #endregion

        #region Page Overrides

        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            // Locking components are built here rather than in the constructor, since they need
            // state details supplied by derived types, such as the thermal limiter's register.
            LockingComponent = new LockerComponent(this, GetStateDetails<string>(StateDetailsEnum.LockingCode));
            LockingState = new LockableRemoteableComponent.DefaultLockableComponent(LockingComponent, this, GetStateDetails<bool>(StateDetailsEnum.LockingArea),
                LockingStateInvokeCommand, value => { }, "LockingState");
            // Synchronization on editable state changes is only requested while the block is not
            // initializing.
            LockingState.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing() );
            AddComponent(LockingState);
        }

        #endregion

        #region Command Invoking

        public virtual void LockingStateInvokeCommand(bool value)
        {
            // The cast assumes LockingState is the DefaultLockableComponent created in
            // InnerInitialize.
            InvokeCommand(new SetLockConfigCommand(LockingOperation.Toggle, GetBlockPath(), LockingState.EditableLocking, ((LockableRemoteableComponent.DefaultLockableComponent)LockingState).GetValidCode()));
        }

        #endregion


        /// <summary>
        /// Hides the base enum; LockingCode and LockingArea are the keys derived blocks register
        /// details for.
        /// </summary>
        public new enum StateDetailsEnum
        {
            Knee,
            Flags,
            LockingCode,
            LockingArea,
            Position,
        }
    }
}
