/*
 * Sets the peak voltage limiter's own threshold, attack time and release time, and leaves other
 * settings to IPALVoltagePeakLimiter. The register is static, is filled once by the static
 * constructor and is shared by all instances. GetStateDetailsInternal returns a registered entry
 * when the key exists and otherwise defers to the base class.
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
    public class MDRIVEVoltagePeakLimiter : IPALVoltagePeakLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEVoltagePeakLimiter()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(0, -20, 3, 1, 2, UnitMeasure.DecibelToFS));

            // Normalized bounds 0.01 and 0 are the 10 and 0 millisecond arguments divided by 1000.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
                     new NumericalChangeableStateDetails(10, 0, 10, 1, 5, UnitMeasure.Millisecond) { NormalizedMaximum = 0.01, NormalizedMinimum = 0 });

            // Normalized bounds 1 and 0.01 are the 1000 and 10 millisecond arguments divided by
            // 1000.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                     new NumericalChangeableStateDetails(250, 10, 1000, 1, 10, UnitMeasure.Millisecond) { NormalizedMaximum = 1, NormalizedMinimum = 0.01 });
        }

        public MDRIVEVoltagePeakLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // A stored entry that is not a StateDetails<T> for the requested T becomes null
                // through the as cast, and the base class is not consulted.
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
