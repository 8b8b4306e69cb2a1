/*
 * Describes the "Duecanali 804 DSP+" device model as a subclass of DuecanaliDspPlus, supplying
 * fixed names and per-model limits. Two static dictionaries, shared by every instance, hold state
 * details keyed by descriptor or by enum id. The two TryExtractStateDetails overrides check these
 * dictionaries before deferring to the base class, so an entry here takes precedence over an
 * inherited one. initChangeableRange fills per-DipSwitch tables for the First, Second and Bridge
 * positions, and some voltage limits differ between those positions.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;
using StandardStateDetails = DalroVio.Audio.Components.Details;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
	/// <summary>
	/// Adds no state of its own beyond the two static registers, so every instance of this model
	/// resolves the same details.
	/// </summary>
	public class Duecanali0804DspPlus: DuecanaliDspPlus
	{
        /// <summary>
        /// Holds a single descriptor, MaxMainsCurrent, so lookups for any other descriptor fall
        /// through to the base class.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            { MaxMainsCurrentStateDescriptor.Instance, new StandardStateDetails.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere) }
        };

        /// <summary>
        /// Resolves enum ids before the base class does. The LineIn, Output and OutputVoltage
        /// values match the First and Bridge entries in initChangeableRange but not the Second
        /// ones, which use 70, 100 and 100. RackTemperature and RemoteVoltage appear only here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsMaxSupportedThresholdEnum.LineIn, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.Output, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.OutputVoltage, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.RackTemperature, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 800, 0.1, 1, UnitMeasure.Celsius) },
            { StateDetailsMaxSupportedThresholdEnum.RemoteVoltage, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) }
        };

        /// <summary>
        /// Formats constant arguments, so this always yields "CH4-2-3".
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 2, 3);

        public override string Name => "Duecanali 804 DSP+";

        /// <summary>
        /// Passes three fixed strings to the base constructor; how they are used is decided there.
        /// </summary>
        public Duecanali0804DspPlus() : base("Q", "0804-1604", "0804")
        {
        }

        protected override void initChangeableRange()
        {
            // Current limits and Power are identical in all three positions: 30 and 45 for the
            // current entries and 1500 for Power, as the third argument. Only the voltage entries
            // change between positions.
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.VOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.VUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.IOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.First].Add(BaseSignalOutput.StateDetailsEnum.IUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.First].Add(OutputProcessingLine.StateDetailsEnum.Power, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.LineIn, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.Output, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.First].Add(StateDetailsMaxSupportedThresholdEnum.OutputVoltage, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            // Compared with First, Second raises VUserOutputMax from 80 to 100 but lowers the
            // LineIn, Output and OutputVoltage thresholds from 100, 140 and 140 to 70, 100 and
            // 100.
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.VOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.VUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.IOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Second].Add(BaseSignalOutput.StateDetailsEnum.IUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Second].Add(OutputProcessingLine.StateDetailsEnum.Power, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.LineIn, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.Output, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Second].Add(StateDetailsMaxSupportedThresholdEnum.OutputVoltage, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            // Bridge raises VOutputMax to 100 and VUserOutputMax to 140. Its threshold entries
            // equal those of First.
            ChangeableRange[DipSwitch.Bridge].Add(BaseSignalOutput.StateDetailsEnum.VOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridge].Add(BaseSignalOutput.StateDetailsEnum.VUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridge].Add(BaseSignalOutput.StateDetailsEnum.IOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Bridge].Add(BaseSignalOutput.StateDetailsEnum.IUserOutputMax, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Bridge].Add(OutputProcessingLine.StateDetailsEnum.Power, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Bridge].Add(StateDetailsMaxSupportedThresholdEnum.LineIn, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridge].Add(StateDetailsMaxSupportedThresholdEnum.Output, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridge].Add(StateDetailsMaxSupportedThresholdEnum.OutputVoltage, new StandardStateDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Because || short-circuits, the base lookup runs only when the local register misses. On
        /// a hit, details come from the register; otherwise the base call assigns them. For
        /// example, MaxMainsCurrentStateDescriptor.Instance resolves here, while any other
        /// descriptor goes to the base. A null descriptor makes Dictionary.TryGetValue throw
        /// ArgumentNullException before the base is reached.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Works like the descriptor overload. The boxed enum keys match only when both the enum
        /// type and the value are equal, so an id from a different enum type with the same numeric
        /// value misses and is sent to the base lookup. For example, RackTemperature resolves from
        /// the local register.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
