/*
 * Sets only the thermal limiter's threshold, in degrees Celsius, and leaves every other setting,
 * attack and release time among them, to IPALThermalLimiter. The register is static and is filled
 * once by the static constructor. GetStateDetailsInternal checks it before falling back to the
 * base class.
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
    public class MDRIVEThermalLimiter : IPALThermalLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        static MDRIVEThermalLimiter()
        {
            // Holds a single entry, so any key other than Threshold reaches the base
            // implementation.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>();

            // Custom state details.
            m_stateDetailsRegister
                .Add(BaseLimiterProcessingBlock.StateDetailsEnum.Threshold,
                     new NumericalChangeableStateDetails(64, 40, 70, 1, 5, UnitMeasure.Celsius));
        }

        public MDRIVEThermalLimiter(IComponentContainer parent)
            : base(parent)
        { }

        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // If T does not match the stored entry's type, the as cast yields null, which is
                // returned in place of the base result.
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
