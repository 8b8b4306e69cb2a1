/*
 * Describes one amplifier model through fixed tables of numeric state limits. A static constructor
 * fills two shared lookup tables, one keyed by enum value and one by state descriptor. The two
 * TryExtractStateDetails overrides check these tables before falling back to the base class.
 * initChangeableRange fills the inherited ChangeableRange with its own entries for each of three
 * DIP-switch positions. The constructor and SnapshotModel supply fixed strings.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    using StateDetailsMaxSupportedThresholdEnum = Enums.StateDetailsMaxSupportedThresholdEnum;

    /// <summary>
    /// Adds no instance fields. Per-model data lives in the static tables and in what
    /// initChangeableRange writes into the inherited ChangeableRange.
    /// </summary>
    public class Quattrocanali4804DspPlus : QuattrocanaliDspPlus
    {
        /// <summary>
        /// Keyed by descriptor object. A lookup finds an entry only for a key equal to
        /// MaxMainsCurrentStateDescriptor.Instance under StateDescriptor's equality, so any other
        /// descriptor falls through to the base class.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keys are boxed enum values. Enum equality compares both type and value, so a member of
        /// another enum type with the same underlying number does not match these entries.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// Passes three fixed strings to the base constructor; nothing here varies per instance.
        /// </summary>
        public Quattrocanali4804DspPlus()
            : base("Q", "4804-4804", "4804")
        {
        }

        /// <summary>
        /// Formats constants only, so it returns "CH4-4-2" on every call.
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 2);

        /// <summary>
        /// Runs once before the type is first used, so every instance shares the same two
        /// dictionaries and the same details objects in them.
        /// </summary>
        static Quattrocanali4804DspPlus()
        {
            // Holds five entries, one for each listed StateDetailsMaxSupportedThresholdEnum
            // member. A member not listed here is passed on to the base class by the enum lookup
            // override.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.PowerLimiterThreshold] = new NumericalChangeableStateDetails(
                    0, 0, 100, 0.1, 1,
                    UnitMeasure.Watt
                    ),
                [StateDetailsMaxSupportedThresholdEnum.ClipLimiterThreshold] = new NumericalChangeableStateDetails(
                    0, 0, 140, 0.1, 1,
                    UnitMeasure.Ampere
                    ),
                [StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakVoltage] = new NumericalChangeableStateDetails(
                    0, 0, 140, 0.1, 1,
                    UnitMeasure.Volt
                    ),
                [StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakPower] = new NumericalChangeableStateDetails(
                    0, 0, 2000, 0.1, 1,
                    UnitMeasure.Celsius
                    ),
                [StateDetailsMaxSupportedThresholdEnum.UnloadedAmplifierOutput] = new NumericalChangeableStateDetails(
                    0, 0, 30, 0.1, 1,
                    UnitMeasure.Volt
                    )
            };

            // Only this one descriptor is overridden, through the overload that also takes the
            // descriptor itself; all other descriptors resolve through the base class.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(
                    descriptor: MaxMainsCurrentStateDescriptor.Instance,
                    15, 5, 15, 1, 3,
                    UnitMeasure.Ampere)
            };
        }

        /// <summary>
        /// Writes the same eight keys under each of three DIP-switch positions. Positions 0 and 2
        /// get identical values. Position 1 lowers the Volt-unit ceilings, while the current and
        /// power entries stay the same.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
                0, 0, 100, 0.01, 5,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.MAX_VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
                0, 0, 140, 0.01, 5,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.MAX_OUTPUT_CURRENT, new NumericalChangeableStateDetails(
                0, 0, 45, 0.01, 5,
                UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMIT_VALUE, new NumericalChangeableStateDetails(
                0, 0, 60, 0.01, 5,
                UnitMeasure.Ampere));
            // This OutputProcessingLine key and the StateDetailsMaxSupportedThresholdEnum key
            // below share a member name. They belong to different types and are added as separate
            // entries with different ranges and units.
            ChangeableRange[DipSwitch.Position0].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 2500, 1, 100,
                UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 100, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 140, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakVoltage, new NumericalChangeableStateDetails(
                0, 0, 140, 0.1, 1,
                UnitMeasure.Volt));



            // In position 1, only the Volt-unit entries change, each ceiling dropping from 100 to
            // 70 or from 140 to 100. For example, VAR_OUTPUT_VOLTAGE drops to 70 and
            // MAX_VAR_OUTPUT_VOLTAGE to 100.
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
               0, 0, 70, 0.01, 5,
               UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.MAX_VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
                0, 0, 100, 0.01, 5,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.MAX_OUTPUT_CURRENT, new NumericalChangeableStateDetails(
                0, 0, 45, 0.01, 5,
                UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMIT_VALUE, new NumericalChangeableStateDetails(
                0, 0, 60, 0.01, 5,
                UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 2500, 1, 100,
                UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 70, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 100, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakVoltage, new NumericalChangeableStateDetails(
                0, 0, 100, 0.1, 1,
                UnitMeasure.Volt));



            // Position 2 repeats position 0's values entry for entry.
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
               0, 0, 100, 0.01, 5,
               UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.MAX_VAR_OUTPUT_VOLTAGE, new NumericalChangeableStateDetails(
                0, 0, 140, 0.01, 5,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.MAX_OUTPUT_CURRENT, new NumericalChangeableStateDetails(
                0, 0, 45, 0.01, 5,
                UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMIT_VALUE, new NumericalChangeableStateDetails(
                0, 0, 60, 0.01, 5,
                UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 2500, 1, 100,
                UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 100, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiterThreshold, new NumericalChangeableStateDetails(
                0, 0, 140, 0.1, 1,
                UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakVoltage, new NumericalChangeableStateDetails(
                0, 0, 140, 0.1, 1,
                UnitMeasure.Volt));
        }

        /// <summary>
        /// Checks the local descriptor table first. Because || short-circuits, the base class is
        /// asked only on a miss, and a local entry wins when both tables have one. On a miss, the
        /// base call overwrites details, so both the result and the out value come from the base. A
        /// null descriptor makes Dictionary.TryGetValue throw ArgumentNullException before the base
        /// is reached.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Uses the same lookup order for enum keys. For example,
        /// StateDetailsMaxSupportedThresholdEnum.MaxOutputPeakPower is answered here by its 2000
        /// entry, while an enum value missing from the five-entry table is resolved by the base
        /// class. These static entries are separate from the per-position entries in
        /// ChangeableRange.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
