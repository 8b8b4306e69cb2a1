/*
 * Sets the excursion limiter's own settings for threshold, coil impedance and release time, and
 * leaves the rest to IPALExcursionLimiter. The static constructor fills a register that all
 * instances share. GetStateDetailsInternal answers registered keys from it and sends any other
 * key, attack time included, to the base class.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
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
    public class MDRIVEExcursionLimiter : IPALExcursionLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEExcursionLimiter()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(15, 0, 30, 1, 2, UnitMeasure.Millimiter));
            // This is the only entry in the register whose fourth argument is fractional (0.1),
            // and its unit is UnitMeasure.OhmPerCentimeter.
            m_stateDetailsRegister
                .Add(StateDetailsEnum.CoilImpedance, 
                     new NumericalChangeableStateDetails(5, 0, 5, 0.1, 1, UnitMeasure.OhmPerCentimeter));
            // Normalized bounds 0.5 and 0.001 are the 500 and 1 millisecond arguments divided by
            // 1000.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                     new NumericalChangeableStateDetails(250, 1, 500, 1, 5, UnitMeasure.Millisecond) { NormalizedMaximum = 0.5, NormalizedMinimum = 0.001 });
        }

        public MDRIVEExcursionLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // When the entry is not a StateDetails<T> for the requested T, the as cast returns
                // null, and that null is the result.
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
