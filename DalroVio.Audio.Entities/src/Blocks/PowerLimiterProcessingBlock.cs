/*
 * Defines a limiter block that takes its watt threshold and its two locking entries from its own
 * static table instead of the base class. The static constructor fills that table once for the
 * type. GetStateDetailsInternal looks there first and asks LimiterProcessingBlock only for keys
 * the table lacks. Both constructors mark the block as removable.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Blocks
{
    public class PowerLimiterProcessingBlock : LimiterProcessingBlock
    {
        /// <summary>
        /// One table per type, shared by every instance, so all blocks get the same detail objects.
        /// It holds ThresholdW (threshold and default 40 W, range 0.01 to 5000 W, step 5), plus
        /// LockingCode defaulting to null and LockingArea defaulting to false.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #region construction and destruction

        /// <summary>
        /// In this static constructor I am defining all monitoring limit limit that are hardcoded in the factory default data for this block.
        /// </summary>
        static PowerLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.ThresholdW, new NumericalChangeableStateDetails(threshold: 40, defaultvalue: 40, maxValue: 5000, minValue: 0.01, minStep: 5, units: UnitMeasure.Watt));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(default(string)));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        public PowerLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent, false, false)
        {
            //DEFCSK-579 Add a new powerlimiter
            CanBeRemoved = true;
        }

        public PowerLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, false, false)
        {
            //DEFCSK-579 Add a new powerlimiter
            CanBeRemoved = true;
        }

        #endregion construction and destruction

        #region internals

        /// <summary>
        /// A key found in the table wins even if its entry is not an IStateDetails&lt;T&gt;. In
        /// that case the as-cast returns null and the base is never consulted. For example, asking
        /// for ThresholdW with a T its entry does not implement gives null.
        /// </summary>
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> returnValue;

            if (m_StateDetailsRegister.ContainsKey(objectId))
                returnValue = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            else
                returnValue = base.GetStateDetailsInternal<T>(objectId);

            return returnValue;
        }

        #endregion internals
    }
}
