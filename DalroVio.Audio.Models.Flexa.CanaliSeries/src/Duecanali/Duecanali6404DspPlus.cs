/*
 * Holds the configurable limits for one amplifier model. A static constructor fills two shared
 * lookup tables once, and the instance constructor passes three fixed identifiers to the base
 * class. An override of the range hook fills per-DIP-switch ranges. The two TryExtractStateDetails
 * overrides check this model's tables first and fall back to the base class only on a miss, so an
 * entry here wins over any inherited entry with the same key. SnapshotModel returns a constant
 * model tag.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali6404DspPlus : DuecanaliDspPlus
    {
        /// <summary>
        /// This table is keyed by descriptor object and read by the descriptor overload of
        /// TryExtractStateDetails. It is static, so every instance shares one table, filled once.
        /// </summary>
        static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// This table is keyed by boxed enum value and read by the enum overload of
        /// TryExtractStateDetails. Enum equality also compares the enum type, so a member of
        /// another enum with the same numeric value is a different key.
        /// </summary>
        static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override string SnapshotModel
        {
            get
            {
                // The fixed numbers are formatted into the template, so every call yields
                // "CH4-2-4".
                return string.Format("CH4-{0}-{1}", 2, 4);
            }
        }

        /// <summary>
        /// This runs once, before the type is first used, so both registers are filled before any
        /// instance lookup can reach them.
        /// </summary>
        static Duecanali6404DspPlus()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
			{
				{ StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Watt)},
				{ StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Ampere)},
				{ StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltage, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt)},
				{ StateDetailsMaxSupportedThresholdEnum.HeatSinkTemperature, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius)},
				{ StateDetailsMaxSupportedThresholdEnum.VddVoltage, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt)},
			};

            // Unlike the entries above, this entry passes the descriptor itself as the first
            // constructor argument, followed by six numbers.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
			{
				{MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere)},
			};
        }

        /// <summary>
        /// The three strings go unchanged to DuecanaliDspPlus, which decides what they mean.
        /// </summary>
        public Duecanali6404DspPlus() : base("D", "6404-D6404", "6404")
        {
        }


        /// <summary>
        /// This adds the same eight keys under each of three DIP switch positions, with numbers
        /// that differ by position. For example, VoltageProtectionThreshold gets 170, 100 and 140
        /// in its third numeric argument. The range data lives in ChangeableRange per switch, not
        /// in the static registers.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.SW2_1].Add(BaseSignalOutput.StateDetailsEnum.LoadImpedanceHighLimit, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_1].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_1].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_1].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimitingThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_1].Add(OutputProcessingLine.StateDetailsEnum.ProtectionPowerThreshold, new NumericalChangeableStateDetails(0, 0, 3500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW2_1].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_1].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_1].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltage, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));

            // The SW2_2 values are lower across the board than SW2_1, for example
            // ProtectionPowerThreshold is 2500 instead of 3500.
            ChangeableRange[DipSwitch.SW2_2].Add(BaseSignalOutput.StateDetailsEnum.LoadImpedanceHighLimit, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_2].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_2].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_2].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimitingThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_2].Add(OutputProcessingLine.StateDetailsEnum.ProtectionPowerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW2_2].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_2].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_2].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltage, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // SW2_3 keeps SW2_2's current and power-threshold numbers (45, 60, 2500).
            // LoadImpedanceHighLimit, VoltageProtectionThreshold and the three MaxSupported
            // entries are higher than in SW2_2.
            ChangeableRange[DipSwitch.SW2_3].Add(BaseSignalOutput.StateDetailsEnum.LoadImpedanceHighLimit, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_3].Add(BaseSignalOutput.StateDetailsEnum.VoltageProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_3].Add(BaseSignalOutput.StateDetailsEnum.CurrentProtectionThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_3].Add(BaseSignalOutput.StateDetailsEnum.CurrentLimitingThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2_3].Add(OutputProcessingLine.StateDetailsEnum.ProtectionPowerThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW2_3].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedPower, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_3].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedCurrent, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2_3].Add(StateDetailsMaxSupportedThresholdEnum.MaxSupportedVoltage, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so on a local hit the base is never called. On a miss,
            // TryGetValue sets details to null and the base call overwrites it, so both the result
            // and the out value come from the base. For example,
            // MaxMainsCurrentStateDescriptor.Instance resolves here, and every other descriptor
            // goes to the base.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The enum overload uses the same order. The five keys from the static register
            // resolve here, so HeatSinkTemperature returns its 4000 entry. Any other id falls back
            // to the base. This path never reads ChangeableRange, so its answer does not depend on
            // the DIP switch position.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
