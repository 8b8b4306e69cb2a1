/*
 * Supplies one amplifier model's fixed numeric limits to its DSP Plus base class. Two static
 * registers hold state details, one keyed by state descriptor and one by enum identifier. The two
 * TryExtractStateDetails overrides check these registers before falling back to the base class, so
 * an entry here takes precedence over a base entry with the same key. initChangeableRange fills a
 * separate table for each of the three DIP-switch work setups, so every setup carries its own
 * limits for output and threshold states.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali4804DspPlus : DuecanaliDspPlus
    {
        /// <summary>
        /// Both interpolation holes hold constant literals, so the value is always the fixed string
        /// "CH4-2-0".
        /// </summary>
        public override string SnapshotModel => $"CH4-{2}-{0}";

        /// <summary>
        /// Keyed by descriptor object, so a lookup matches only when the caller passes an equal
        /// descriptor, here MaxMainsCurrentStateDescriptor.Instance. Being static, it is shared by
        /// every instance of this model.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new()
        {
            {
                MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere)
            },
        };

        /// <summary>
        /// Keys are boxed enum values. Enum equality compares type as well as value, so members of
        /// different enum types with the same underlying number do not collide. This register is
        /// read only by the enum overload of TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            { StateDetailsMaxSupportedThresholdEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.MaxCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.MaxVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.TemperatureRegulationThreshold, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius) },
            {
                StateDetailsMaxSupportedThresholdEnum.RmsRegulatorControl, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt)
            },
        };

        /// <summary>
        /// Constructor for Duecanali4804DspPlus class.
        /// </summary>
        public Duecanali4804DspPlus() : base("D", "4804-D4804", "4804") { }

        /// <summary>
        /// Each setup receives the same eight keys, so the three blocks must stay in step when a
        /// key is added or removed. OutputProcessingLine.StateDetailsEnum.DangerThreshold and
        /// StateDetailsMaxSupportedThresholdEnum.DangerThreshold are separate keys because their
        /// enum types differ.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(BaseSignalOutput.StateDetailsEnum.OutputSensitivityADCLevel, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageLimit, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(BaseSignalOutput.StateDetailsEnum.RMSLimitControl, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            // This entry uses 1 and 100 where the signal-output entries above use 0.01 and 5, and
            // it is the only one measured in watts.
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(OutputProcessingLine.StateDetailsEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(StateDetailsMaxSupportedThresholdEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(StateDetailsMaxSupportedThresholdEnum.MaxCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_1].Add(StateDetailsMaxSupportedThresholdEnum.MaxVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Setup 2 differs from setup 1 in five entries, all in the third number. It uses 70
            // instead of 100 for OutputSensitivityADCLevel and the max-supported DangerThreshold.
            // It uses 100 instead of 140 for MaxOutputVoltageLimit and for the max-supported
            // current and voltage thresholds.
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(BaseSignalOutput.StateDetailsEnum.OutputSensitivityADCLevel, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageLimit, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(BaseSignalOutput.StateDetailsEnum.RMSLimitControl, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(OutputProcessingLine.StateDetailsEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(StateDetailsMaxSupportedThresholdEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(StateDetailsMaxSupportedThresholdEnum.MaxCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_2].Add(StateDetailsMaxSupportedThresholdEnum.MaxVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // Setup 3 matches setup 1 entry for entry, so editing one without the other makes them
            // diverge.
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(BaseSignalOutput.StateDetailsEnum.OutputSensitivityADCLevel, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageLimit, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(BaseSignalOutput.StateDetailsEnum.RMSLimitControl, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(OutputProcessingLine.StateDetailsEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(StateDetailsMaxSupportedThresholdEnum.DangerThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(StateDetailsMaxSupportedThresholdEnum.MaxCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.WORK_SETUP_3].Add(StateDetailsMaxSupportedThresholdEnum.MaxVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits. If the local register holds the descriptor, the base is never
            // consulted. On a miss, TryGetValue sets details to its default and the base call
            // overwrites it, so the returned flag and details always come from the same source.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same local-then-base order as the descriptor overload, but against the enum
            // register, so its five threshold entries override any base definitions for those
            // identifiers.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

    }
}
