/*
 * Describes one four-channel amplifier model by supplying fixed configuration to its base class:
 * three constructor strings, a snapshot model string that interpolates to "CH4-4-1", and tables of
 * numeric state details. Two static dictionaries are shared by every instance. One is keyed by a
 * state descriptor object and the other by an enum value. The two TryExtractStateDetails overrides
 * consult these dictionaries first and fall back to the base lookup on a miss, so an entry here
 * shadows any base entry with the same key. initChangeableRange instead fills the base-owned
 * ChangeableRange collections with separate limits for the OptA, OptB and OptC switch positions.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali {
    /// <summary>
    /// This class is used to manage the Quattrocanali 2404NoDante of the Canali series.
    /// </summary>
    public class Quattrocanali2404NoDante : QuattrocanaliNoDante {
        /// <summary>
        /// Contains all state details of the internal state detail dictionaries
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>() {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere) }
        };

        /// <summary>
        /// Contains all state detail of the internal state detail dictionaries
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>() {
            { StateDetailsMaxSupportedThresholdEnum.CjSupplyVoltageThreshold2, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.MainsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.MainsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.TemperatureThreshold, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Celsius) },
            { StateDetailsMaxSupportedThresholdEnum.VCCThreshold, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) }
        };

        /// <summary>
        /// Gets protocol specific snapshot model
        /// </summary>
        public override string SnapshotModel => $"CH4-{4}-{1}";

        /// <summary>
        /// Initializes a new instance of the <see cref="Quattrocanali2404NoDante"/> class
        /// </summary>
        public Quattrocanali2404NoDante() : base("Q", "2404-2404", "2404") { }

        /// <summary>
        /// Initialize changeable ranges
        /// </summary>
        protected override void initChangeableRange() {
            // Each switch position gets its own set of entries. The three blocks share most keys
            // but not all values: SupplyVoltage takes 30 under OptA where OptB and OptC take 45.
            // Indexing ChangeableRange[DipSwitch.OptA] assumes the base has already created a
            // collection for that position before this method runs.
            ChangeableRange[DipSwitch.OptA].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptA].Add(BaseSignalOutput.StateDetailsEnum.GainAbsolute, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptA].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltage, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OptA].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltageAbsolute, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            // MaxPower is built with 1500, 1 and 100 where the signal entries use 0.01 and 5 in
            // the last two numeric positions, and it is identical under all three positions.
            ChangeableRange[DipSwitch.OptA].Add(OutputProcessingLine.StateDetailsEnum.MaxPower, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            // OptA lists three thresholds and no VCCThreshold entry, unlike OptB and OptC, so this
            // method gives OptA no VCCThreshold range.
            ChangeableRange[DipSwitch.OptA].Add(StateDetailsMaxSupportedThresholdEnum.CjSupplyVoltageThreshold2, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptA].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptA].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptB].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptB].Add(BaseSignalOutput.StateDetailsEnum.GainAbsolute, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptB].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltage, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OptB].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltageAbsolute, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OptB].Add(OutputProcessingLine.StateDetailsEnum.MaxPower, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            // OptB lowers the threshold figures compared with OptA and OptC: 70 instead of 100 for
            // CjSupplyVoltageThreshold2, and 100 instead of 140 for both mains thresholds.
            ChangeableRange[DipSwitch.OptB].Add(StateDetailsMaxSupportedThresholdEnum.CjSupplyVoltageThreshold2, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptB].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptB].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            // VCCThreshold appears here and under OptC with the same arguments: 45, 0.1 and 1.
            ChangeableRange[DipSwitch.OptB].Add(StateDetailsMaxSupportedThresholdEnum.VCCThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
            // OptC repeats OptA's threshold figures but raises Gain to 100 and GainAbsolute to
            // 140. It keeps the 45 SupplyVoltage used by OptB.
            ChangeableRange[DipSwitch.OptC].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptC].Add(BaseSignalOutput.StateDetailsEnum.GainAbsolute, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptC].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltage, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OptC].Add(BaseSignalOutput.StateDetailsEnum.SupplyVoltageAbsolute, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.OptC].Add(OutputProcessingLine.StateDetailsEnum.MaxPower, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.OptC].Add(StateDetailsMaxSupportedThresholdEnum.CjSupplyVoltageThreshold2, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptC].Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptC].Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.OptC].Add(StateDetailsMaxSupportedThresholdEnum.VCCThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
        }

        /// <summary>
        /// Attempts to get a <see cref="IStateDetails"/> via a <see cref="StateDescriptor"/> that is specific to the Quattrocanali 2404 no Dante
        /// </summary>
        /// <param name="descriptor">The state descriptor</param>
        /// <param name="details">The details if the internal dictionary contains it</param>
        /// <returns>True if the internal dictionary contains the details, otherwise false</returns>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) {
            // The only key is the shared MaxMainsCurrentStateDescriptor.Instance object, so a
            // match depends on how StateDescriptor compares for equality. A hit returns the
            // register's single NumericalChangeableStateDetails object, which is the same object
            // for every instance of this class.
            if (m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)) {
                return true;
            }

            // On a miss, TryGetValue has left details at null, but the base call overwrites it, so
            // both the return value and the output come entirely from the base lookup.
            return base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Attempts to get a <see cref="IStateDetails"/> via a <see cref="System.Enum"/> that is specific to the Quattrocanali 2404 no Dante
        /// </summary>
        /// <param name="stateDetailsId">The state details id</param>
        /// <param name="details">The details if the internal dictionary contains it</param>
        /// <returns>True if the internal dictionary contains the details, otherwise false</returns>
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details) {
            // Boxed enum keys match only when both the enum type and the value agree. A value from
            // another enum with the same underlying number misses here and goes to the base.
            if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)) {
                return true;
            }

            // Any key outside the five threshold entries in the static register is passed to the
            // base, including the signal-output and MaxPower keys used in initChangeableRange.
            return base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
