/*
 * Configures the IPAL thermal limiter, whose threshold is in degrees Celsius and which uses
 * neither attack nor release time. Its static register adds the threshold and a dB-per-Celsius
 * thermal modulation setting; every other id, attack and release included, falls through to the
 * base limiter. The gain is scaled by 10000 between the stored value and the encoded value.
 */
using IPALCommon.ProtocolData;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using static DalroVio.Mathematics.ConversionHelper;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.IPAL.Limiters
{
    public class IPALThermalLimiter : BaseIPALLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new();

        public override string DisplayThUnitMeasure => UnitMeasure.Celsius.DefaultSymbol;

        static IPALThermalLimiter()
        {
            m_stateDetailsRegister.Add(StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(70, 40, 70, 1, 5, UnitMeasure.Celsius));
            // The thermal modulation setting uses a step of .01 in dB per Celsius, finer than the
            // whole-degree threshold above.
            m_stateDetailsRegister.Add(DalroVio.Audio.Common.Components.StateDetailsEnum.ThermalModMinMax, new NumericalChangeableStateDetails(1, 0.01, 3, .01, 1, UnitMeasure.DecibelPerCelsius));
        }

        public IPALThermalLimiter(IComponentContainer parent)
            : this("ThermalLimiter", parent)
        {

        }

        public IPALThermalLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, IPALParameters.LimiterIndex.ThermalLimiter, true)
        {
            UseAttack = false;
            UseRelease = false;
            // Encoding divides and decoding multiplies by 10000, so the two are inverses: a gain
            // of 25000 encodes to 2.5 and 2.5 decodes back to 25000.
            Gain.EncodeValue = val => val / 10000;
            Gain.DecodeValue = val => val * 10000;
        }

        /// <summary>
        /// Registered ids come from the static table, cast to IStateDetails&lt;T&gt; or null on a
        /// type mismatch; others go to the base class.
        /// </summary>
        protected override DalroVio.Entities.Components.Generic.IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            DalroVio.Entities.Components.Generic.IStateDetails<T> result;

            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                result = m_stateDetailsRegister[objectId] as DalroVio.Entities.Components.Generic.IStateDetails<T>;
            }
            else
            {
                result = base.GetStateDetailsInternal<T>(objectId);
            }

            return result;
        }
    }
}
