/*
 * Supplies model-specific numeric state details by layering local tables over the base class. A
 * static constructor fills two registers once for the whole type: one keyed by enum identifiers
 * and one keyed by state descriptors. Every instance shares these registers. The
 * initChangeableRange override adds per-dip-switch entries to the inherited ChangeableRange. The
 * two TryExtractStateDetails overloads answer from the static registers first and pass any miss on
 * to the base implementation.
 */
#region

using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Audio.Common.Flexa;

#endregion

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// 4-channel state class specialization for a 1204 model.
    /// </summary>
    public class Quattrocanali1204NoDante : QuattrocanaliNoDante
    {
        /// <summary>
        /// Descriptor-keyed entries read by the StateDescriptor overload of TryExtractStateDetails;
        /// being static readonly, it is shared by all instances and assigned only in the static
        /// constructor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Enum-keyed entries read by the System.Enum overload; boxed enum keys compare by type as
        /// well as value, so equal underlying numbers from two different enum types do not collide.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails>     m_stateDetailsRegister;

        /// <summary>
        /// Formats the fixed arguments into "CH4-4-1", the same string for every instance.
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 1);

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so both
        /// registers are filled before any lookup. A duplicate key in either initializer would
        /// throw here and leave the type unusable.
        /// </summary>
        static Quattrocanali1204NoDante()
        {
            // Five threshold entries that take precedence over whatever the base class returns for
            // the same identifiers; an identifier not listed here falls through to the base
            // lookup.
            m_stateDetailsRegister = new Dictionary<System.Enum, IStateDetails>
                {
                    {
                        StateDetailsMaxSupportedThresholdEnum.OUTPUT_POWER_CHANNEL_1_THRESHOLD,
                        new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Watt)
                    },
                    {
                        StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_1_THRESHOLD,
                        new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Ampere)
                    },
                    {
                        StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_3_THRESHOLD,
                        new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt)
                    },
                    {
                        StateDetailsMaxSupportedThresholdEnum.TEMPERATURE_CHANNEL_1_SUPPORTO_3204_THRESHOLD,
                        new NumericalChangeableStateDetails(0d, 0d, 1200d, 0.1, 1d, UnitMeasure.Celsius)
                    },
                    {
                        StateDetailsMaxSupportedThresholdEnum.OUTPUT_CURRENT_CHANNEL_1_THRESHOLD,
                        new NumericalChangeableStateDetails(0d, 0d, 30d, 0.1, 1d, UnitMeasure.Volt)
                    }
                };

            // The single descriptor entry uses the overload that also receives the descriptor
            // instance as its first argument; every other descriptor is resolved by the base
            // class.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
                {
                    {
                        MaxMainsCurrentStateDescriptor.Instance,
                        new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9d, 3d, 9d, 1d, 3d, UnitMeasure.Ampere)
                    }
                };
        }

        /// <summary>
        /// 4-channel class constructor.
        /// </summary>
        public Quattrocanali1204NoDante() : base("Q", "1204-2404", "1204")
        {
        }
        /// <summary>
        /// Fills the inherited ChangeableRange with one block of entries per DipSwitch position A,
        /// B and C. Positions B and C each receive nine entries. Position A receives eight, with no
        /// OUTPUT_CURRENT_CHANNEL_1_THRESHOLD entry.
        /// </summary>
        protected override void initChangeableRange()
        {
            // In position A, the third argument varies per identifier, for example 70 for output
            // gain and 80 for input sensitivity. The fourth and fifth arguments stay 0.01 and 5
            // for the four BaseSignalOutput thresholds.
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_GAIN_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 70d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.INPUT_SENSITIVITY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 80d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 30d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.POWER_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.A].Add(OutputProcessingLine.StateDetailsEnum.DELAY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_POWER_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_3_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt));
            
            // Position B repeats A's identifiers and adds OUTPUT_CURRENT_CHANNEL_1_THRESHOLD.
            // Several third arguments differ from A, for example 100 instead of 80 for input
            // sensitivity and 45 instead of 30 for the current limiter.
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_GAIN_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 70d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.INPUT_SENSITIVITY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.POWER_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.B].Add(OutputProcessingLine.StateDetailsEnum.DELAY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_POWER_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 70d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_3_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_CURRENT_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.1, 1d, UnitMeasure.Ampere));
            
            // Position C has the largest third arguments of the three blocks for gain and input
            // sensitivity, 100 and 140. It matches the static register's 140 for both voltage
            // thresholds.
            ChangeableRange[DipSwitch.C].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_GAIN_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.C].Add(BaseSignalOutput.StateDetailsEnum.INPUT_SENSITIVITY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.01, 5d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.C].Add(BaseSignalOutput.StateDetailsEnum.CURRENT_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.C].Add(BaseSignalOutput.StateDetailsEnum.POWER_LIMITER_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.01, 5d, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.C].Add(OutputProcessingLine.StateDetailsEnum.DELAY_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 1500d, 1d, 100d, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.C].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_POWER_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.C].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.C].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_VOLTAGE_CHANNEL_3_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.C].Add(StateDetailsMaxSupportedThresholdEnum.OUTPUT_CURRENT_CHANNEL_1_THRESHOLD, new NumericalChangeableStateDetails(0d, 0d, 45d, 0.1, 1d, UnitMeasure.Ampere));
        }
        /// <summary>
        /// The short-circuit OR returns true on a descriptor-register hit without calling the base.
        /// On a miss, TryGetValue sets details to null, and the base call then overwrites both the
        /// out value and the result. Example: MaxMainsCurrentStateDescriptor.Instance is answered
        /// locally, while any other descriptor goes to the base class.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Enum identifiers follow the same precedence. The five static-register keys, such as
        /// OUTPUT_POWER_CHANNEL_1_THRESHOLD, resolve locally. Any other identifier, such as
        /// DELAY_THRESHOLD, is passed to the base implementation.
        /// </summary>
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
