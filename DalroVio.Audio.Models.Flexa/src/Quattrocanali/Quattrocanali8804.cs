/*
 * Defines the Quattrocanali 8804 model on top of QuattrocanaliDante by supplying fixed numeric
 * state limits, each with a unit. Two static registers, one keyed by StateDescriptor and one by
 * enum value, are checked first by the TryExtractStateDetails overrides. Any lookup they miss
 * falls through to the base class. initChangeableRange fills a separate per-DIP-switch table,
 * giving each of three switch positions its own limits for the same eight keys.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali8804 : QuattrocanaliDante
    {
        #region States

        /// <summary>
        /// Shared by every instance because it is static. It holds only the max mains current
        /// descriptor, and lookups match on the descriptor's equality.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            {
                MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere)
            },
        };

        /// <summary>
        /// Keys are boxed enum values, so a key matches only when both the enum type and the value
        /// are equal. The RMS, peak and clip entries repeat the Switch0 numbers from
        /// initChangeableRange (120, 170, 170). The power (3000 W) and current (30 A) entries
        /// appear only here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            {
                StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, .1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, .1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, .1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 3000, .1, 1, UnitMeasure.Watt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, .1, 1, UnitMeasure.Ampere)
            },
        };

        #endregion // States

        #region Constructors

        public Quattrocanali8804()
            : base("Q", "8804-Q8804", "8804")
        {
        }

        #endregion

        #region Properties

        public override int SortingIndex
        {
            get
            {
                return -499;
            }
        }

        public override string SnapshotModel
        {
            get
            {
                // The arguments are constants, so this always yields "CH4-4-6".
                return String.Format("CH4-{0}-{1}", 4, 6);
            }
        }

        #endregion
        #region Methods
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Switch0].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 120, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch0].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 170, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch0].Add(BaseSignalOutput.StateDetailsEnum.R, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch0].Add(BaseSignalOutput.StateDetailsEnum.K, new NumericalChangeableStateDetails(0, 0, 60, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch0].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 3000, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Switch0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, .1, 1, UnitMeasure.Volt));

            // Switch1 lowers the voltage figures to 70 and 100 and the power figure to 2500. R and
            // K stay at 45 and 60, the same as under Switch0.
            ChangeableRange[DipSwitch.Switch1].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 70, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch1].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 100, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch1].Add(BaseSignalOutput.StateDetailsEnum.R, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch1].Add(BaseSignalOutput.StateDetailsEnum.K, new NumericalChangeableStateDetails(0, 0, 60, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Switch1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));

            // Switch2 sits between the other two positions: 100 and 140 for the voltage figures,
            // with the same 2500 power as Switch1.
            ChangeableRange[DipSwitch.Switch2].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 100, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch2].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 140, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch2].Add(BaseSignalOutput.StateDetailsEnum.R, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch2].Add(BaseSignalOutput.StateDetailsEnum.K, new NumericalChangeableStateDetails(0, 0, 60, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Switch2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Switch2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Switch2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so a descriptor found in the local register shadows the base
            // class and the base is never asked. On a miss, TryGetValue leaves details at its
            // default, and the base call then overwrites it.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same precedence for enum ids. Only the five limiter kinds in m_stateDetailsRegister
            // are answered here. Any other id, including the V, I, R, K and W keys used in
            // initChangeableRange, goes to the base implementation.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                || base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion
    }
}
