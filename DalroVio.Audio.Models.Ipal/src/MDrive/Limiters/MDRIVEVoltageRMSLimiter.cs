/*
 * Sets the RMS voltage limiter's own threshold in volts, attack time and release time, and leaves
 * other settings to IPALVoltageRMSLimiter. A static register built by the static constructor
 * serves every instance. GetStateDetailsInternal answers keys found in it and sends any other key
 * to the base implementation.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.MDrive.Limiters
{
    public class MDRIVEVoltageRMSLimiter : IPALVoltageRMSLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEVoltageRMSLimiter()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(50, 10, 150, 1, 3, UnitMeasure.Volt));

            // Attack and release share the 10 to 1000 millisecond arguments and the normalized
            // bounds 1 and 0.01, which are those figures divided by 1000. Only the first argument
            // differs: 250 here and 500 below.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
                     new NumericalChangeableStateDetails(250, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1, NormalizedMinimum = 0.01 });

            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                     new NumericalChangeableStateDetails(500, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1, NormalizedMinimum = 0.01 });
        }

        public MDRIVEVoltageRMSLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // If the entry is not a StateDetails<T> for this T, the as cast gives null, and
                // that null is returned with no base fallback.
                result = m_stateDetailsRegister[objectId] as StateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }
    }
}
