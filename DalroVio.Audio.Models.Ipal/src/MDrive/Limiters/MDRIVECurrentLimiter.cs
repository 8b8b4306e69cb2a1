/*
 * Sets the current limiter's own settings for threshold, attack time and release time, and leaves
 * every other setting to IPALCurrentLimiter. A static register, filled once by the static
 * constructor and shared by all instances, holds one NumericalChangeableStateDetails per key.
 * GetStateDetailsInternal serves registered keys from it and passes any other key to the base
 * class.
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
    public class MDRIVECurrentLimiter : IPALCurrentLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVECurrentLimiter()
        {
            // Add throws on a duplicate key, and here that would break initialization of the whole
            // type, so each enum value appears only once.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(30, 2, 32, 1, 5, UnitMeasure.Ampere));
            // Normalized bounds 5 and 0.01 are the 5000 and 10 millisecond arguments divided by
            // 1000. Release time uses the same arguments.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.AttackTime,
                     new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5, NormalizedMinimum = 0.01 });

            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime,
                     new NumericalChangeableStateDetails(3000, 10, 5000, 1, 100, UnitMeasure.Millisecond) { NormalizedMaximum = 5, NormalizedMinimum = 0.01 });
        }

        public MDRIVECurrentLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // A registered entry that is not a StateDetails<T> for this T becomes null through
                // the as cast, and the base class is not tried.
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
