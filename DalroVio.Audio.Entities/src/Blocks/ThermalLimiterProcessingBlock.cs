/*
 * Defines a limiter block whose threshold is in degrees Celsius, with its own static table of
 * state details for the threshold, gain and locking entries. GetStateDetailsInternal resolves an
 * id from that table first and falls back to LimiterProcessingBlock otherwise. The four
 * constructors differ only in whether components are supplied and whether useGain is forwarded;
 * the two without it pass false.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Globalization;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Blocks
{
    public class ThermalLimiterProcessingBlock : LimiterProcessingBlock
    {
        /// <summary>
        /// Static, so every instance receives the same detail objects; the table is filled once in
        /// the static constructor.
        /// </summary>
        protected static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        #region construction and destruction

        /// <summary>
        /// In this static constructor I am defining all monitoring limit limit that are hardcoded in the factory default data for this block.
        /// </summary>
        static ThermalLimiterProcessingBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            // ThresholdC entry: threshold 50 °C, default 0, range 0.01 to 100 °C, step 5.
            m_StateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.ThresholdC, new NumericalChangeableStateDetails(threshold: 50, defaultvalue: 0, maxValue: 100, minValue: 0.01, minStep: 5, units: UnitMeasure.Celsius));
            // Gain gets a unitless entry here whether or not a block was built with useGain set.
            m_StateDetailsRegister.Add(DalroVio.Audio.Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(default(double), 0, 1000, 0.01, 5, UnitMeasure.None));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingCode, new StateDetails<string>(default(string)));
            m_StateDetailsRegister.Add(StateDetailsEnum.LockingArea, new StateDetails<bool>(false));
        }

        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent)
            : base(blockId, parent, false, false)
        {            
        }

        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, false, false)
        {            
        }

        /// <summary>
        /// Forwards the caller's useGain to the base instead of the fixed false used by the two
        /// shorter overloads.
        /// </summary>
        public ThermalLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, bool useGain)
            : base(blockId, components, parent, useGain, false)
        {            
        }

        /// <summary>
        /// Passes a null component list to the base, together with useGain.
        /// </summary>
        public ThermalLimiterProcessingBlock(string blockId, IComponentContainer parent, bool useGain)
            : base(blockId, null, parent, useGain, false)
        {            
        }
        #endregion construction and destruction

        #region internals

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> returnValue;
            IStateDetails stateDetails;

            // TryGetValue does the lookup only once. A found entry of the wrong generic type still
            // yields null rather than the base result.
            if (m_StateDetailsRegister.TryGetValue(objectId, out stateDetails))
                returnValue = stateDetails as IStateDetails<T>;
            else
                returnValue = base.GetStateDetailsInternal<T>(objectId);

            return returnValue;
        }

        #endregion internals
    }
}
