/*
 * Defines the limits for the settings of one audio model variant by subclassing DuecanaliDspPlus.
 * A static constructor builds two lookup tables, one keyed by enum values and one keyed by state
 * descriptors, and every instance shares them. initChangeableRange fills the inherited
 * ChangeableRange for DipSwitch positions I, II and III, so one setting can carry different limits
 * per position. Both TryExtractStateDetails overrides look in the shared tables first and fall
 * back to the base class only when the key is absent, so an entry here shadows any inherited entry
 * for the same key.
 */
using System.Collections.Generic;

using DalroVio.Entities.Components;

using ComponentsDescriptors = DalroVio.Audio.Models.Components.Descriptors;
using ComponentsDetails = DalroVio.Audio.Components.Details;
using FlexaEnums = DalroVio.Audio.Models.Flexa.Enums;
using Globalization = DalroVio.Globalization;

using Common = DalroVio.Audio.Common;


namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali1604DspPlus : DuecanaliDspPlus
    {
        /// <summary>
        /// Read only by the descriptor overload of TryExtractStateDetails; its one key is
        /// MaxMainsCurrentStateDescriptor.Instance, and lookups depend on the dictionary's equality
        /// comparison for StateDescriptor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keyed by System.Enum so members of different enum types can share one table; boxed enum
        /// keys compare by type as well as value, so the same numeric value from another enum type
        /// does not match.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// A fixed value, identical for every instance of this model.
        /// </summary>
        public override int SortingIndex { get { return -497; } }

        /// <summary>
        /// The interpolation holds only constants, so this always yields "CH4-2-3".
        /// </summary>
        public override string SnapshotModel => $"CH4-{2}-{3}";

        /// <summary>
        /// Runs once, before the type is first used, so both tables exist before any override can
        /// read them; readonly only stops the fields from being reassigned, and the shown code
        /// never changes the tables after this point.
        /// </summary>
        static Duecanali1604DspPlus()
        {
            m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
            {
                { FlexaEnums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt) },
                { FlexaEnums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt) },
                { FlexaEnums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt) },
                { FlexaEnums.StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 1600, 0.1, 1, Globalization.UnitMeasure.Watt) },
                { FlexaEnums.StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, Globalization.UnitMeasure.Ampere) },
            };

            // Unlike the enum-keyed entries, this details object also receives its own descriptor
            // as the first constructor argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { ComponentsDescriptors.MaxMainsCurrentStateDescriptor.Instance, new ComponentsDetails.NumericalChangeableStateDetails(ComponentsDescriptors.MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, Globalization.UnitMeasure.Ampere) },
            };
        }

        /// <summary>
        /// Passes three fixed strings to the base constructor, which defines what they mean.
        /// </summary>
        public Duecanali1604DspPlus() : base("Q", "1604-1604", "1604") { }

        /// <summary>
        /// Each of the three positions receives the same eight keys. Only Power_Max,
        /// PowerUnbalance_Threshold_Max and the three limiter thresholds differ between positions;
        /// for example, Power_Max has an upper value of 85 under I, 70 under II and 100 under III.
        /// The LVLI current thresholds (30 and 45 Ampere) and W (2000 with step 1) are the same for
        /// all positions.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[Common.DipSwitch.I]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.Power_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.I]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.PowerUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.I]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIForwardCurrent_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.I]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.I]
                .Add(OutputProcessingLine.StateDetailsEnum.W, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 2000, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[Common.DipSwitch.I]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.I]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.I]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));

            // Position II has the lowest values of the three positions for every Volt-based entry.
            ChangeableRange[Common.DipSwitch.II]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.Power_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.II]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.PowerUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.II]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIForwardCurrent_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.II]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.II]
                .Add(OutputProcessingLine.StateDetailsEnum.W, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 2000, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[Common.DipSwitch.II]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.II]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.II]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));

            ChangeableRange[Common.DipSwitch.III]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.Power_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.III]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.PowerUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.III]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIForwardCurrent_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.III]
                .Add(Common.BaseSignalOutput.StateDetailsEnum.LVLIUnbalance_Threshold_Max, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[Common.DipSwitch.III]
                .Add(OutputProcessingLine.StateDetailsEnum.W, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 2000, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[Common.DipSwitch.III]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.III]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
            ChangeableRange[Common.DipSwitch.III]
                .Add(FlexaEnums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new ComponentsDetails.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, Globalization.UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // When the descriptor is found locally, details comes from the local table and true is
            // returned without calling base; otherwise base sets details and decides the result.
            // For example, MaxMainsCurrentStateDescriptor.Instance is answered here, and any other
            // descriptor goes to the base class.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ? true : base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            // Works the same way for enum keys. PowerLimiter returns the local 1600 Watt entry,
            // while a key absent from this table, such as
            // Common.BaseSignalOutput.StateDetailsEnum.Power_Max, goes to the base implementation.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ? true : base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
