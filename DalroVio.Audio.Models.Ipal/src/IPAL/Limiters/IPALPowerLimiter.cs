/*
 * Configures the IPAL power limiter, whose threshold is in watts and which uses both attack and
 * release times. A static register, filled once by the static constructor, holds the value ranges
 * for threshold, attack and release; the state-details lookup reads that register first and defers
 * to the base limiter for any other id.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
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
    public class IPALPowerLimiter : BaseIPALLimiter
    {
        /// <summary>
        /// Shared by every instance and written only in the static constructor, so each power
        /// limiter sees the same ranges.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new();

        public override string DisplayThUnitMeasure => "Wavg";

        static IPALPowerLimiter()
        {
            m_stateDetailsRegister.Add(StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(500, 10, 700, 1, 5, UnitMeasure.Watt));
            // The normalized bounds 0.01 and 3 equal the values 10 and 3000 in this call divided
            // by 1000, a milliseconds-to-seconds scale; release below uses the same pair.
            m_stateDetailsRegister.Add(StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(3000, 10, 3000, 1, 100, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 3,
                NormalizedMinimum = 0.01d
            });
            m_stateDetailsRegister.Add(StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(10, 10, 3000, 1, 100, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 3,
                NormalizedMinimum = 0.01d
            });
        }

        /// <summary>
        /// Uses "PowerLimiter" as the block id.
        /// </summary>
        public IPALPowerLimiter(IComponentContainer parent)
            : this("PowerLimiter", parent)
        {

        }

        public IPALPowerLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, IPALParameters.LimiterIndex.PowerLimiter, false)
        {
            UseAttack = true;
            UseRelease = true;
        }

        /// <summary>
        /// For a registered id, the `as` cast yields null when the stored details are not
        /// IStateDetails&lt;T&gt; for the requested T; unregistered ids go to the base class.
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
