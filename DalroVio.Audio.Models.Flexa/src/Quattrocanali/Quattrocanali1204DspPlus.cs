/*
 * Describes the numeric limits that this amplifier model exposes for its settings. Two static
 * registries, built once by the static constructor, hold model-specific state details: one keyed
 * by enum value and one keyed by state descriptor. The two TryExtractStateDetails overrides check
 * these registries first and fall back to the base class only on a miss. Separately,
 * initChangeableRange fills per-DIP-switch tables whose values grow from OnStep1 to OnStep3 for
 * several entries.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali1204DspPlus : QuattrocanaliDspPlus
    {
        /// <summary>
        /// Shared by all instances and keyed by descriptor object; it holds only the
        /// MaxMainsCurrent entry.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Shared by all instances and keyed by enum value; it holds the five limiter threshold
        /// entries, including PowerLimiter, which none of the per-switch tables define.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override int SortingIndex => -498;
        /// <summary>
        /// The interpolated constants produce the literal string "CH4-4-1".
        /// </summary>
        public override string SnapshotModel => $"CH4-{4}-{1}";

        /// <summary>
        /// Runs once before first use of the type, so both registries are populated before any
        /// instance can call TryExtractStateDetails.
        /// </summary>
        static Quattrocanali1204DspPlus()
        {
            // Indexer initializer syntax means a repeated key would overwrite the earlier value
            // rather than throw. CurrentLimiter tops out at 30 here, while the OnStep2 and OnStep3
            // tables give it 45.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                [StateDetailsMaxSupportedThresholdEnum.RmsLimiter] = new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.PeakLimiter] = new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.ClipLimiter] = new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.PowerLimiter] = new NumericalChangeableStateDetails(0, 0, 1200, 0.1, 1, UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.CurrentLimiter] = new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere),
            };

            // Only the MaxMainsCurrentStateDescriptor.Instance key is present, so every other
            // descriptor falls through to the base lookup.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere),
            }; 
        }

        public Quattrocanali1204DspPlus() :
            base("Q", "1204-2404", "1204")
        {
            
        }

        /// <summary>
        /// Each DIP switch step gets its own set of ranges for the same keys. The third numeric
        /// argument is the one that varies by step, for example FourChannelModulationMax is 80 at
        /// OnStep1, 100 at OnStep2 and 140 at OnStep3.
        /// </summary>
        protected override void initChangeableRange()
        {
            // OnStep1 defines no CurrentLimiter entry, unlike OnStep2 and OnStep3.
            ChangeableRange[DipSwitch.OnStep1].Add(BaseSignalOutput.StateDetailsEnum.ModulationMax, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep1].Add(BaseSignalOutput.StateDetailsEnum.FourChannelModulationMax, new NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep1].Add(BaseSignalOutput.StateDetailsEnum.CurrentMax, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep1].Add(BaseSignalOutput.StateDetailsEnum.FourChannelCurrentMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.OnStep1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.OnStep2].Add(BaseSignalOutput.StateDetailsEnum.ModulationMax, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep2].Add(BaseSignalOutput.StateDetailsEnum.FourChannelModulationMax, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep2].Add(BaseSignalOutput.StateDetailsEnum.CurrentMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep2].Add(BaseSignalOutput.StateDetailsEnum.FourChannelCurrentMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            // OnStep2 lowers the limiter thresholds below OnStep1 (RmsLimiter 70 against 100, Peak
            // and Clip 100 against 140), while its CurrentMax rises from 30 to 45.
            ChangeableRange[DipSwitch.OnStep2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep2].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

            // OnStep3 matches OnStep1 for the limiter thresholds and raises ModulationMax to 100
            // and FourChannelModulationMax to 140.
            ChangeableRange[DipSwitch.OnStep3].Add(BaseSignalOutput.StateDetailsEnum.ModulationMax, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep3].Add(BaseSignalOutput.StateDetailsEnum.FourChannelModulationMax, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep3].Add(BaseSignalOutput.StateDetailsEnum.CurrentMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep3].Add(BaseSignalOutput.StateDetailsEnum.FourChannelCurrentMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OnStep3].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.OnStep3].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep3].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep3].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OnStep3].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
        }

        /// <summary>
        /// The || short-circuits, so a hit in the local descriptor registry returns true without
        /// calling the base. On a miss, TryGetValue leaves details at its default and the base call
        /// then decides both the result and details.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// The same local-first lookup applies for enum keys. For example, RmsLimiter always
        /// resolves to this class's 0..100 entry, whatever the base class might return for it.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details); ;
        }
    }
}
