/*
 * Describes a thermal limiter block whose register overrides the knee (in degrees Celsius), an
 * absolute range with no unit, and the locking code and area. GetStateDetailsInternal serves those
 * keys and defers the rest to the inherited lookup. Unlike the current and power limiters it never
 * sets CanBeRemoved, so that stays false. Two constructors let the caller turn on gain, while
 * frequency shaping always stays off.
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

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public class ThermalLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Static field(s)

        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Static constructor(s)

        static ThermalLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Knee, new NumericalChangeableStateDetails(50, 0, 100, 0.01, 5, UnitMeasure.Celsius));
            // This key belongs to Audio.Common.Components.StateDetailsEnum, so a lookup finds it
            // only when it passes AbsoluteRange from that enum type.
            m_StateDetailsRegister.Add(Audio.Common.Components.StateDetailsEnum.AbsoluteRange, new NumericalChangeableStateDetails(0, 0, 1000, 0.01, 5, UnitMeasure.None));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(LimiterProcessingBlock.StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        #endregion

        #region Constructor(s)

        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent) :
            base(blockId, parent, false, false)
        {
        }

        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) :
            base(blockId, components, parent, false, false)
        {
        }

        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain) :
            base(blockId, components, parent, useGain, false)
        {
        }

        /// <summary>
        /// Passes a null component list, matching the two-argument overload apart from useGain.
        /// </summary>
        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain) :
            base(blockId, null, parent, useGain, false)
        {
        }

        #endregion        

        #region Methods

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> result;

            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // For a present key with a mismatched T this yields null without consulting the
                // base.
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
