/*
 * Concrete NoDante 8804 model built on QuattrocanaliNoDante. It fills the three DIP switch buckets
 * of ChangeableRange that the base constructor created. It answers state detail lookups from two
 * static tables, one keyed by the MaxMainsCurrentStateDescriptor singleton and one keyed by
 * limiter enum ids, and falls back to the base for anything else.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali8804NoDante : QuattrocanaliNoDante
    {
        /// <summary>
        /// Static and shared by all instances. Its single entry is checked before the base by the
        /// descriptor overload of TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            { Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,  15,5,15,1,3, UnitMeasure.Ampere)},
        };

        /// <summary>
        /// Used by the enum overload. The third arguments of the voltage and power entries (120,
        /// 170, 170, 3000) equal the DIP0 values set in initChangeableRange. CurrentLimiter is
        /// never added there.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
        {
            {StateDetailsMaxSupportedThresholdEnum.RmsLimiter,new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt)},
            {StateDetailsMaxSupportedThresholdEnum.PeakLimiter,new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt)},
            {StateDetailsMaxSupportedThresholdEnum.ClipLimiter,new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt)},
            
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 3000, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) }
        };

        public override int SortingIndex
        {
            get { return -499; }
        }

        public override string SnapshotModel
        {
            // Formats to "CH4-4-6", where QuattrocanaliBase gives "CH4-4-0".
            get { return string.Format("CH4-{0}-{1}", 4, 6); }
        }

        /// <summary>
        /// QuattrocanaliNoDante turns the version into "8804-Q8804_ND", so FlexaBasedModel receives
        /// "Q8804-Q8804_ND". The suffix "8804" yields Name "Quattrocanali 8804 DSP" and ShortName
        /// "4CH-8804DSP".
        /// </summary>
        public Quattrocanali8804NoDante()
            : base("Q", "8804-Q8804", "8804")
        {
        }

        /// <summary>
        /// Runs from the QuattrocanaliBase constructor after the three empty buckets exist and
        /// before this class's constructor body. Dictionary.Add throws on a repeated key, so this
        /// must run once per instance, with each key added once per bucket.
        /// </summary>
        protected override void initChangeableRange()
        {
            // DIP0 has the largest values: 120 V input, 170 V output and 3000 W. The current
            // thresholds (45 A and 60 A) are the same in all three buckets.
            ChangeableRange[Common.DipSwitch.DIP0].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_INPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.DIP0].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_OUTPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.DIP0].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP0].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_USER_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP0].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 3000, 1, 100, UnitMeasure.Watt));

            // The limiter entries use the overload without a unit and mirror this bucket's
            // thresholds. RmsLimiter takes the input value, while PeakLimiter and ClipLimiter take
            // the output value.
            ChangeableRange[Common.DipSwitch.DIP0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, 0.1));
            ChangeableRange[Common.DipSwitch.DIP0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1));
            ChangeableRange[Common.DipSwitch.DIP0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1));

            //Second DipswitchRange
            ChangeableRange[Common.DipSwitch.DIP1].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_INPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 70, 0.01,5, UnitMeasure.Volt));
            // DIP1 has the smallest values: 70 V input, 100 V output and 2500 W.
            ChangeableRange[Common.DipSwitch.DIP1].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_OUTPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 100, 0.01,5, UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.DIP1].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 45, 0.01,5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP1].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_USER_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 60, 0.01,5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1,100, UnitMeasure.Watt));

            // Same mirroring as DIP0: 70 for RmsLimiter, 100 for PeakLimiter and ClipLimiter.
            ChangeableRange[Common.DipSwitch.DIP1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1));
            ChangeableRange[Common.DipSwitch.DIP1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1));
            ChangeableRange[Common.DipSwitch.DIP1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1));

            //Thirdth DipswitchRange
            ChangeableRange[Common.DipSwitch.DIP2].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_INPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 100, 0.01,5, UnitMeasure.Volt));
            // DIP2 lies between the other two for voltage (100 V input, 140 V output) and shares
            // DIP1's 2500 W.
            ChangeableRange[Common.DipSwitch.DIP2].Add(Common.BaseSignalOutput.StateDetailsEnum.PEAK_OUTPUT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 140, 0.01,5, UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.DIP2].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 45, 0.01,5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP2].Add(Common.BaseSignalOutput.StateDetailsEnum.PROTECT_USER_CURRENT_THRESHOLD, new NumericalChangeableStateDetails(0, 0, 60, 0.01,5, UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.DIP2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1,100, UnitMeasure.Watt));

            ChangeableRange[Common.DipSwitch.DIP2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1));
            ChangeableRange[Common.DipSwitch.DIP2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1));
            ChangeableRange[Common.DipSwitch.DIP2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Checks its own table first. On a miss, details is null from TryGetValue, and the
            // base call sets both it and the result.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || 
                base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same order for enum ids: a limiter id found in m_stateDetailsRegister never reaches
            // the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
