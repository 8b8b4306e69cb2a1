/*
 * Sets the power limiter's own settings for threshold, attack time and release time, and leaves
 * all other settings to IPALPowerLimiter. The static constructor builds the register once for the
 * class, and every instance reads the same register. GetStateDetailsInternal takes a registered
 * key from it and hands any other key to the base class.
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
    public class MDRIVEPowerLimiter : IPALPowerLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEPowerLimiter()
        {
            // Dictionary.Add rejects a duplicate key with an exception that would surface as a
            // type initialization failure, so the keys must be distinct.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(600, 10, 1200, 1, 5, UnitMeasure.Watt));
            // Normalized bounds 5 and 0.01 are the 5000 and 10 millisecond arguments divided by
            // 1000. Release time below is configured identically.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
                     new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5, NormalizedMinimum = 0.01 });

            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                     new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5, NormalizedMinimum = 0.01 });
        }

        public MDRIVEPowerLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // An entry that is not a StateDetails<T> for this T turns into null through the as
                // cast, and no base lookup follows.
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
