/*
 * Defines an excursion limiter whose gain, ohms-per-centimetre and release-time settings come from
 * a static register of state details, consulted before the base class. The constructor disables
 * attack, enables release, and converts gain through a factor of 1000 when encoding and decoding.
 */
using System.Collections.Generic;
using IPALCommon.ProtocolData;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using static DalroVio.Mathematics.ConversionHelper;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Ipal.IPAL.Limiters
{
    public class IPALExcursionLimiter : BaseIPALLimiter
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor; keys come from two
        /// different enum types.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new();

        static IPALExcursionLimiter()
        {
            m_stateDetailsRegister.Add(DalroVio.Audio.Common.Components.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(10, 0, 30, 1, 2, UnitMeasure.Millimiter));
            m_stateDetailsRegister.Add(DalroVio.Audio.Common.Components.StateDetailsEnum.OhmsCm, new NumericalChangeableStateDetails(0.1, 0, 20, 0.1, 1, UnitMeasure.OhmPerCentimeter));
            m_stateDetailsRegister.Add(BaseLimiterProcessingBlock.StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(50, 1, 500, 1, 5, UnitMeasure.Millisecond) { NormalizedMaximum = 0.5, NormalizedMinimum = 0.001 });
        }
        public override string DisplayThUnitMeasure => UnitMeasure.Millimiter.DefaultSymbol;
        public IPALExcursionLimiter(IComponentContainer parent) : this("ExcursionLimiter", parent)
        {
        }
        public IPALExcursionLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, IPALParameters.LimiterIndex.ExcursionLimiter, true)
        {
            UseAttack = false;
            UseRelease = true;
            // A displayed gain of 10 encodes to 0.01 and decodes back to 10; the two lambdas must
            // stay inverses.
            Gain.EncodeValue = (val) => val / 1000.0;
            Gain.DecodeValue = (val) => val * 1000.0;
        }
        protected override IStateDetails<T>? GetStateDetailsInternal<T>(System.Enum objectId)
        {
            if (m_stateDetailsRegister.ContainsKey(objectId))
            {
                // A registered key with a mismatched T yields null here rather than falling
                // through to the base lookup.
                return m_stateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                return base.GetStateDetailsInternal<T>(objectId);
            }
        }
    }
}
