/*
 * Clip limiter block for the IPAL family and both MDRIVE DSP generations that overrides only its
 * threshold setting. The setting is kept in a static dictionary shared by all instances, and every
 * other id is answered by the inherited clip limiter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Family;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Globalization;
using static DalroVio.Audio.Common.BaseLimiterProcessingBlock;

namespace DalroVio.Audio.Models.Ipal.MDrive.Limiters
{
    [Description("Clip limiter")]
    [ModelFamily(DSPFamilies.IPAL)]
    [ModelFamily(DSPFamilies.MDRIVE_DSP, DspType.FIRST_GEN)]
    [ModelFamily(DSPFamilies.MDRIVE_DSP, DspType.SECOND_GEN)]
    public class MDRIVEClipLimiter : IPALClipLimiter
    {
        private readonly static Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEClipLimiter()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();
            // The threshold is in volts, not decibels: 40 to 60 V, default 50, stepping 1 or 5.
            m_stateDetailsRegister.Add(StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(defaultValue: 50, minimum: 40, maximum: 60, smallChange: 1, largeChange: 5, unitMeasure: UnitMeasure.Volt));
        }

        public MDRIVEClipLimiter(IComponentContainer parent) : base(parent) { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // A type mismatch on T makes the as cast return null instead of consulting the
                // base.
                return m_stateDetailsRegister[objectId] as DalroVio.Entities.Components.Generic.IStateDetails<T>;
            }

            return base.GetStateDetailsInternal<T>(objectId);
        }
    }
}
