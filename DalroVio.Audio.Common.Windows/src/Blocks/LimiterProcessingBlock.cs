/*
 * Base for the concrete limiter blocks. It records whether gain and frequency shaping are used,
 * builds an optional frequency-shaping equalizer as a child block, and sends lock configuration
 * commands built from its locking members. Subclasses supply their state details registers and
 * choose the flags through the constructors.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public abstract class LimiterProcessingBlock : BaseLimiterProcessingBlock, ISupportLockProcessArea
    {
        #region Enum(s)

        /// <summary>
        /// These members are distinct keys from the same-named
        /// BaseLimiterProcessingBlock.StateDetailsEnum members, because enum equality also compares
        /// the enum type.
        /// </summary>
        public enum StateDetailsEnum
        {
            Knee,
            Flags,
            LockingCode,
            LockingArea
        }

        #endregion

        #region Properties

        public bool UseFreqShaping { get; set; }
        public bool CanBeRemoved { get; protected set; }
        /// <summary>
        /// Null unless the block was constructed with useFreqShaping true.
        /// </summary>
        public FrequencyShapingEQ FreqShapingEq { get; private set; }
        public LockingType TempLocking { get; set; }
        public Audio.Common.Components.Meter LinkedMeter { get; set; }
        public Audio.Common.Components.Meter LinkedGainReduction { get; set; }

        public LockerComponent<string> LockingComponent { get; private set; }
        public LockableRemoteableComponent.FireableLockingComponent<string> LockingState { get; private set; }

        public EditableComponent<bool> IsVisible { get; private set; }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Chains to the full constructor with a null component list.
        /// </summary>
        protected LimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain = false, bool useFreqShaping = false) :
            this(blockId, null, parent, useGain, useFreqShaping)
        {

        }

        protected LimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain = false, bool useFreqShaping = false) : base(blockId, components, parent, false)
        {
            this.UseGain = useGain;
            this.UseFreqShaping = useFreqShaping;

            // The equalizer is created only here, so changing UseFreqShaping afterwards neither
            // adds nor removes it.
            if (this.UseFreqShaping)
            {
                this.FreqShapingEq = new FrequencyShapingEQ("Eq", this);
                this.AddBlock(this.FreqShapingEq);
            }
        }

        #endregion

        #region Method(s)

        public virtual void LockingStateInvokeCommand(bool value)
        {
            // Sends a Set lock command addressed by this block's path. The lock comes from
            // LockingState and the code is validated against LockingComponent. Both are read at
            // call time, so they must be non-null.
            InvokeCommand(new SetLockConfigCommand(LockingOperation.Set, GetBlockPath(), this.LockingState.EditableLocking, this.LockingState.GetValidCode(this.LockingComponent)));
        }

        #endregion
    }
}
