/*
 * Configures the IPAL RMS voltage limiter, whose threshold is in volts RMS, with attack and
 * release times and the spare enable flag from firmware 1.7.22. Besides the usual static register
 * of default ranges, it exposes a second set of attack and threshold ranges for input mode. When
 * Enable0 changes, the limiter swaps its attack and threshold details between the input-mode set
 * and the registered set, while release keeps the registered range in both modes. The
 * state-details lookup checks the register first and defers to the base limiter otherwise.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Globalization;
using DalroVio.Mathematics;
using static DalroVio.Mathematics.ConversionHelper;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Ipal.IPAL.Limiters
{
    public class IPALVoltageRMSLimiter : BaseIPALLimiter
    {
        public static readonly Division InputModeForumula = new Division(10);
        /// <summary>
        /// Input-mode attack allows values down to 1 ms; normalized 0.001 to 1 matches 1 to 1000
        /// divided by 1000.
        /// </summary>
        public static readonly IStateDetails<double> InputModeAttacktimeSd = new NumericalChangeableStateDetails(1000, 1, 1000, 1, 10, UnitMeasure.Millisecond)
        {
            NormalizedMaximum = 1,
            NormalizedMinimum = 0.001d
        };
        /// <summary>
        /// Input-mode threshold details, with values 1 and 100 volts against 10 and 150 in the
        /// registered threshold.
        /// </summary>
        public static readonly IStateDetails<double> InputModeThresholdSd = new NumericalChangeableStateDetails(50, 1, 100, 1, 3, UnitMeasure.Volt);

        /// <summary>
        /// Holds only the registered details; the input-mode details above live outside it, so the
        /// lookup never returns them.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new();

        public override string DisplayThUnitMeasure => "Vrms";

        static IPALVoltageRMSLimiter()
        {
            // Registered attack and release below share the 10 to 1000 values and 0.01 to 1
            // normalized bounds.
            m_stateDetailsRegister.Add(StateDetailsEnum.Threshold, new NumericalChangeableStateDetails(50, 10, 150, 1, 3, UnitMeasure.Volt));
            m_stateDetailsRegister.Add(StateDetailsEnum.AttackTime, new NumericalChangeableStateDetails(1000, 10, 1000, 1, 10, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 1,
                NormalizedMinimum = 0.01d
            });
            m_stateDetailsRegister.Add(StateDetailsEnum.ReleaseTime, new NumericalChangeableStateDetails(1000, 10, 1000, 1, 10, UnitMeasure.Millisecond)
            {
                NormalizedMaximum = 1,
                NormalizedMinimum = 0.01d
            });
        }

        public IPALVoltageRMSLimiter(IComponentContainer parent)
            : this("VoltageRMSLimiter", parent)
        {

        }

        public IPALVoltageRMSLimiter(string blockId, IComponentContainer parent)
            : base(blockId, parent, IPALParameters.LimiterIndex.RmsVoltageLimiter, false)
        {
            UseAttack = true;
            UseRelease = true;
            UseSpareEnable0 = true;
            // The spare enable flag is turned on with 1.7.22 as its minimum firmware version, one
            // patch above the peak limiter's.
            SpareEnable0MinFwVersion = new FirmwareVersion(1, 7, 22);
        }

        protected override void OnEnable0Changed()
        {
            // Base handling runs before the details are swapped.
            base.OnEnable0Changed();


            // With Enable0 true, attack and threshold take the input-mode details; with false,
            // both are looked up again by id, which restores the registered ranges. Release is not
            // touched in either case.
            AttackTime.UpdateStateDetails(Enable0 ? InputModeAttacktimeSd : this.GetStateDetails<double>(StateDetailsEnum.AttackTime));
            Threshold.UpdateStateDetails(Enable0 ? InputModeThresholdSd : this.GetStateDetails<double>(StateDetailsEnum.Threshold));
        }

        /// <summary>
        /// Returns registered details cast to IStateDetails&lt;T&gt;, null on a type mismatch, and
        /// base results for any other id.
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
