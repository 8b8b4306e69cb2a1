/*
 * Describes one amplifier model on top of QuattrocanaliDante by supplying its own value limits and
 * state details. The base constructor receives three fixed identifier strings. initChangeableRange
 * fills the per-DIP-switch tables in ChangeableRange. The two TryExtractStateDetails overloads
 * first search two static registers and fall back to the base class only when those have no entry.
 * A static constructor builds the registers once, and every instance shares them;
 * Quattrocanali4804AudioVolumeDetails is only an alias for NumericalChangeableStateDetails.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using Quattrocanali4804AudioVolumeDetails = DalroVio.Audio.Components.Details.NumericalChangeableStateDetails;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    public class Quattrocanali4804 : QuattrocanaliDante
    {
        #region Class attributes

        /// <summary>
        /// Keyed by descriptor object, so only that exact descriptor (here a singleton Instance)
        /// matches under its equality; consulted before the base class by the descriptor overload.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keyed by boxed enum values; Enum equality compares type as well as value, so members of
        /// different enum types with equal numbers stay distinct keys.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Constructor
        /// <summary>
        /// The three strings are handed unchanged to the base constructor; this class adds no
        /// instance state of its own.
        /// </summary>
        public Quattrocanali4804() : base("Q", "4804-4804", "4804")
        {

        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Default ChangeableRange initializator.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Relies on ChangeableRange already holding a collection for SW1, SW2 and SW3; this
            // method only adds entries to them and creates none.
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.NominalImpedance, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.MaxBridgedOutputVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrent, new Quattrocanali4804AudioVolumeDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentBridged, new Quattrocanali4804AudioVolumeDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW1].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerGround, new Quattrocanali4804AudioVolumeDetails(0, 0, 2500, 1 , 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.Current, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.Unknown, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // SW2 has lower upper bounds than SW1 for voltage-like entries (e.g. NominalImpedance
            // 70 instead of 100, MaxBridgedOutputVoltage 100 instead of 140), while the current
            // and power entries keep the SW1 values.
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.NominalImpedance, new Quattrocanali4804AudioVolumeDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.MaxBridgedOutputVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrent, new Quattrocanali4804AudioVolumeDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentBridged, new Quattrocanali4804AudioVolumeDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerGround, new Quattrocanali4804AudioVolumeDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.Current, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.Unknown, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // SW3 repeats the SW1 values entry for entry, so a change meant for both positions
            // must be made in both blocks.
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.NominalImpedance, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.MaxBridgedOutputVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrent, new Quattrocanali4804AudioVolumeDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentBridged, new Quattrocanali4804AudioVolumeDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW3].Add(OutputProcessingLine.StateDetailsEnum.OutputPowerGround, new Quattrocanali4804AudioVolumeDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new Quattrocanali4804AudioVolumeDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.Current, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.Unknown, new Quattrocanali4804AudioVolumeDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The short-circuiting || means a local hit wins and the base is never asked; for example
        /// MaxMainsCurrentStateDescriptor.Instance resolves here, and any other descriptor gets
        /// whatever the base returns.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Same lookup order for enum ids: VitalityLimit or DMGuardianValue resolve locally,
        /// anything else goes to the base. These entries are separate from ChangeableRange, so
        /// MainsVoltage here carries Watt although the switch tables give it Volt.
        /// </summary>
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details) => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        #endregion

        #region Public properties
        /// <summary>
        /// Every placeholder is a constant, so the getter always returns "CH4-4-2".
        /// </summary>
        public override string SnapshotModel { get => $"CH4-{4}-{2}"; }

        /// <summary>
        /// Runs once, before the type is first used, so both registers exist before any instance
        /// can call the lookup overrides; the shown code never changes them afterward.
        /// </summary>
        static Quattrocanali4804()
        {
            m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.Current, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1,  UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.Unknown, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.VitalityLimit, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.DMGuardianValue, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) }
            };

            // Holds a single entry, built with the overload that also takes the descriptor itself
            // along with six further values.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
            };
        }
        #endregion
    }
}
