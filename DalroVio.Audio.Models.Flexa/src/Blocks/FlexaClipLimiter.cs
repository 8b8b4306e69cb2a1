/*
 * Turns the voltage limiter into a clip limiter by overriding the attack, hold and recover ranges
 * and adding an integer Flags setting. A static register filled once in the static constructor
 * supplies these state details, and GetStateDetailsInternal falls back to the base class for any
 * other id. Changing Flags sends a SetIntValue command to the block path plus ".Flags", and
 * initialisation forces the block visible.
 */
using DalroVio.Entities;
using System; 
using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Models.Flexa.Blocks
{ 
    public class FlexaClipLimiter : VoltageLimiterProcessingBlock
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsReg = new Dictionary<Enum, IStateDetails>();

        static FlexaClipLimiter()
        {
            // Attack uses volts here, default 80 within 10 to 400, while hold and recover are
            // given in seconds.
            m_stateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Attack, new NumericalChangeableStateDetails(80, 10, 400, 0.01, 5, UnitMeasure.Volt));
            m_stateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Hold, new NumericalChangeableStateDetails(0.01, 0.01, 1, 0.01, 0.1, UnitMeasure.Second));
            m_stateDetailsReg.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Recover, new NumericalChangeableStateDetails(0.1, 0.0001, 30, 0.0001, 1, UnitMeasure.Second));
            // Flags defaults to 0 and is limited to the range 0 to 3.
            m_stateDetailsReg.Add(StateDetailsEnum.Flags, new RangedStateDetails<int>(0, 0, 3));
        }

        public enum StateDetailsEnum
        {
            Flags,
        }

        public FlexaClipLimiter(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        public FlexaClipLimiter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
            Flags = new IntComponent(this, GetStateDetails<int>(StateDetailsEnum.Flags), FlagsInvokeCommand, IsNotInitializing, nameof(Flags));
            AddComponent(Flags);
        }

        public IntComponent Flags 
        {
            get; 
        }
 
        /// <summary>
        /// Virtual so a subclass can change how a Flags edit is sent to the device.
        /// </summary>
        protected virtual void FlagsInvokeCommand(int value)
        {
            InvokeCommand(new SetIntValue(value, GetBlockPath() + $".{nameof(Flags)}"));
        }
 

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsReg.TryGetValue(objectId, out var stateDetails))
            {
                return stateDetails as IStateDetails<T>;
            }
            else
            {
                return base.GetStateDetailsInternal<T>(objectId); 
            }
        }
 

        protected override void InnerInitialize()
        {
            base.InnerInitialize();
            // Runs after base initialisation so that this visible state is the last one set.
            IsVisible.EditableState = true;
        }

        public override double GetDefaultMaxSupportedThreshold()
        {
            // Reads the maximum from the clip-limiter entry of the max-threshold details; if that
            // entry is missing or is not numerical details, the result is negative infinity.
            return (this.GetStateDetails<double>(Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter) as NumericalChangeableStateDetails)?.Maximum ?? double.NegativeInfinity;
        }
    }
}
