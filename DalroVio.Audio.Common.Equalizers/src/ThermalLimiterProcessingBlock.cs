/*
 * Defines a limiter whose threshold is a temperature in degrees Celsius. A static register, built
 * once for the type, holds the default state details for threshold, gain, locking code and locking
 * area. GetStateDetailsInternal answers from that register first and falls back to the base lookup
 * for any other key. As a result, the locking components created in the base InnerInitialize
 * receive these entries.
 */
using System.Collections.Generic;

using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;

// ReSharper disable once CheckNamespace
namespace DalroVio.Audio.Common
{
    public class ThermalLimiterProcessingBlock : LimiterProcessingBlock
    {
        #region Constructors

        /// <summary>
        /// None of these constructors turn on frequency shaping, so FreqShapingEq stays unset for
        /// thermal limiters.
        /// </summary>
        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
        }

        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }

        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain)
            : base(blockId, components, parent, useGain)
        {
        }

        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain)
            : base(blockId, null, parent, useGain)
        {
        }

        #endregion

        #region Page Overrides

        /// <summary>
        /// One register is shared by every instance. Keys are boxed enum values, and Enum equality
        /// also compares the enum type, so members of different enums with the same underlying
        /// number do not clash.
        /// </summary>
        protected static readonly Dictionary<System.Enum, IStateDetails> m_StateDetailsRegister;

        static ThermalLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<System.Enum, IStateDetails>();
            // Threshold defaults to 50 °C in a 0 to 100 range with a 0.01 step; gain below
            // defaults to 0 in a 0 to 1000 range and has no unit.
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(50, 0, 100, 0.01, 5, UnitMeasure.Celsius));
            m_StateDetailsRegister.Add(Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 1000, 0.01, 5, UnitMeasure.None));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(null));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(System.Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> returnValue;
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                // The stored object is cast with as, so when it is not a StateDetails<T> for the
                // requested T, the result is null and the base lookup is not tried.
                returnValue = m_StateDetailsRegister[objectId] as StateDetails<T>;
            }
            else
            {
                returnValue = base.GetStateDetailsInternal<T>(objectId);
            }
            return returnValue;
        }

        #endregion
    }
}
