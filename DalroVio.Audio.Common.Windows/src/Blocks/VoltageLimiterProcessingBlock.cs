/*
 * Describes a voltage limiter block, with knee details in volts and the locking entries held in a
 * static register that GetStateDetailsInternal reads before deferring to the inherited lookup. The
 * public constructors build a plain limiter, while the protected ones let subclasses pass
 * useEqualizer through as the base's frequency-shaping flag. Gain is always off, and CanBeRemoved
 * is never set, so it remains false.
 */
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public class VoltageLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Static field(s)

        /// <summary>
        /// Also serves VoltageFrequencyShapingLimiterProcessingBlock, which inherits this class's
        /// lookup.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Static constructor(s)

        static VoltageLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Knee, new NumericalChangeableStateDetails(80, 0, 200, 0.01, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Routes through the protected overload with useEqualizer false, which ends at the base
        /// with a null component list.
        /// </summary>
        public VoltageLimiterProcessingBlock(string blockId, IComponentContainer parent) :
            this(blockId, parent, false)
        {
        }

        public VoltageLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) :
            base(blockId, components, parent, false, false)
        {

        }

        protected VoltageLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useEqualizer) :
            base(blockId, parent, false, useEqualizer)
        {
        }

        /// <summary>
        /// useEqualizer lands in the base's useFreqShaping parameter. When it is true, the base
        /// constructs the equalizer and attaches it.
        /// </summary>
        protected VoltageLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useEqualizer) :
            base(blockId, components, parent, false, useEqualizer)
        {
        }

        #endregion

        #region Methods

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // A present key with a mismatched T yields null here.
                result = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }

        #endregion
    }
}
