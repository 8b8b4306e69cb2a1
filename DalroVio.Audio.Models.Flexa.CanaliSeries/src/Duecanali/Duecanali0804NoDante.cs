/*
 * Defines a concrete device model on top of DuecanaliNoDante by supplying a display name, a
 * snapshot model string and per-model numeric state details. Two static registers are filled once
 * by the static constructor and shared by all instances. The two TryExtractStateDetails overloads
 * consult those registers first and fall back to the base class when a key is missing.
 * initChangeableRange fills the inherited ChangeableRange table with one block of eight entries
 * for each DipSwitch position.
 */
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Flexa;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;
    using System.Collections.Generic;

    /// <summary>
    /// Adds only data and lookups; all behaviour beyond the overrides below comes from
    /// DuecanaliNoDante.
    /// </summary>
    public class Duecanali0804NoDante : DuecanaliNoDante
    {
        /// <summary>
        /// Details keyed by descriptor object, with one entry for
        /// MaxMainsCurrentStateDescriptor.Instance, so a lookup hits only when the dictionary's key
        /// equality matches that descriptor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Details keyed by enum value; boxed enum keys compare by both type and value, so members
        /// of different enums with the same numeric value do not collide.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;

        public override string SnapshotModel
        {
            get
            {
                // Formats the fixed numbers into the text, giving "CH4-2-3" on every call.
                return string.Format("CH4-{0}-{1}", 2, 3);
            }
        }

        public override string Name
        {
            get { return "Duecanali 804 DSP"; }
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, so both registers are
        /// ready before any lookup and are shared by every instance.
        /// </summary>
        static Duecanali0804NoDante()
        {
            // Covers five members, including the two progress entries that initChangeableRange
            // does not register.
            m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.Current, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PowerProgress, new NumericalChangeableStateDetails(0, 0, 800, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentProgress, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) },
            };

            // Uses the constructor overload that also takes the descriptor itself, unlike the
            // enum-keyed entries above.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,

                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere)
                },
            };
        }

        /// <summary>
        /// Passes three fixed strings to the base constructor, which decides how they are used.
        /// </summary>
        public Duecanali0804NoDante()
            : base("Q", "0804-1604", "0804")
        {
        }

        /// <summary>
        /// Registers the same eight state keys under each of the three DipSwitch positions, so
        /// every position has an entry for every key. Only some numbers differ between blocks:
        /// VoltagePeak's third argument is 80, 100 and 140 for First, Second and ThirdHardware.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.First].Add(OutputProcessingLine.StateDetailsEnum.MaximumLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.Current, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Differs from First only in VoltagePeak (100) and the three threshold entries (70,
            // 100, 100).
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Second].Add(OutputProcessingLine.StateDetailsEnum.MaximumLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.Current, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // Has the largest Voltage and VoltagePeak values, 100 and 140; its three threshold
            // entries match First.
            ChangeableRange[DipSwitch.ThirdHardware].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ThirdHardware].Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ThirdHardware].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ThirdHardware].Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ThirdHardware].Add(OutputProcessingLine.StateDetailsEnum.MaximumLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.ThirdHardware].Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ThirdHardware].Add(StateDetailsMaxSupportedThresholdEnum.Current, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ThirdHardware].Add(StateDetailsMaxSupportedThresholdEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits: a hit in the local register returns true without calling the
            // base. On a miss, the base call overwrites the default that TryGetValue left in
            // details, so the caller gets the base result and output.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            // Follows the same order as the descriptor overload: the five enum members in
            // m_stateDetailsRegister take this model's values, and any other id falls through to
            // the base lookup.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
