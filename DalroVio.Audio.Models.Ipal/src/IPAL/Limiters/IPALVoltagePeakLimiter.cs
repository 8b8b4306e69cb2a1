/*
 * Configures the IPAL peak voltage limiter, whose threshold is in dB relative to full scale, with
 * attack and release times and the spare enable flag. Ranges for threshold, attack and release
 * come from a static register filled once by the static constructor; the state-details lookup
 * checks it before deferring to the base limiter. The spare enable flag carries a minimum firmware
 * version, 1.7.21.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Globalization;
using static DalroVio.Mathematics.ConversionHelper;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.IPAL.Limiters
{
    public class IPALVoltagePeakLimiter : BaseIPALLimiter
    {
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new();

        public override string DisplayThUnitMeasure => UnitMeasure.DecibelToFS.DefaultSymbol;

        static IPALVoltagePeakLimiter()
        {
            // Threshold details in dBFS; the values -20 and 3 bracket the default 0.
            m_stateDetailsRegister.Add(StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(0, -20, 3, 1f, 2, UnitMeasure.DecibelToFS));
            // The normalized bounds 0 and 0.01 are the values 0 and 10 in this call divided by
            // 1000, the same milliseconds-to-seconds scale as the release entry.
            m_stateDetailsRegister.Add(StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(0, 0, 10, 1, 5, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 0.01,
                NormalizedMinimum = 0
            });
            // Normalized 0.01 to 1 matches 10 to 1000 divided by 1000.
            m_stateDetailsRegister.Add(StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(50, 10, 1000, 1, 10, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 1,
                NormalizedMinimum = 0.01d
            });
        }

        /// <summary>
        /// Uses "VoltagePeakLimiter" as the block id.
        /// </summary>
        public IPALVoltagePeakLimiter(IComponentContainer parent)
            : this("VoltagePeakLimiter", parent)
        {

        }

        public IPALVoltagePeakLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, IPALParameters.LimiterIndex.PeakVoltageLimiter, false)
        {
            UseAttack = true;
            UseRelease = true;
            UseSpareEnable0 = true;
            // The base class decides how this minimum version gates the spare enable flag.
            SpareEnable0MinFwVersion = new FirmwareVersion(1, 7, 21);
        }

        /// <summary>
        /// Checks the static register first; a mismatched T gives null from the cast, and
        /// unregistered ids go to the base class.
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
