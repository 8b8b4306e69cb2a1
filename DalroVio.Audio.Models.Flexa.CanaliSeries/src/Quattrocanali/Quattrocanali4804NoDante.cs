/*
 * Defines a four-channel amplifier model's limits: per-DIP-switch ranges for output voltage,
 * current, power limiter and voltage thresholds, plus fixed details for mains current and other
 * thresholds. initChangeableRange fills the shared ChangeableRange table, keyed first by DipSwitch
 * position. The two TryExtractStateDetails overloads answer lookups from two static registers, one
 * keyed by descriptor and one by enum id, and pass any miss to the base class. Both registers are
 * static, so every instance of this model shares the same detail objects.
 */
using System.Collections.Generic;

using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// Adds only model-specific data to QuattrocanaliNoDante; the lookup and range machinery it
    /// fills in lives in the base.
    /// </summary>
    public class Quattrocanali4804NoDante : QuattrocanaliNoDante
    {
        #region PROPERTIES (Public)
        /// <summary>
        /// Formats the fixed values 4, 4 and 2 into the pattern, so the result is always "CH4-4-2".
        /// </summary>
        public override string SnapshotModel => string.Format("CH{0}-{1}-{2}", 4, 4, 2);
        #endregion
        public Quattrocanali4804NoDante() :base("Q", "4804-4804", "4804")
        {
        }

        #region METHODS (Protected)
        /// <summary>
        /// Fills three DipSwitch positions with the same eight keys each. Off and Two get identical
        /// values, while One lowers only the voltage entries: 100 becomes 70 and 140 becomes 100 in
        /// every voltage row. The current (45 and 60 A) and power limiter (2500 W) rows are the
        /// same in all three positions.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Each row passes its numbers in the NumericalChangeableStateDetails constructor
            // order, then the unit. The 0.01 and 5 pair is shared by the voltage and current rows,
            // while the threshold rows below use 0.1 and 1.
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt) );
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageClipping, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentClipping, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Off].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxValue, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.VoltageTransientThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.VoltageFaultThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Only the voltage rows differ from Off here. For example, MaxOutputVoltageThreshold
            // reads 70 V instead of 100 V.
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageClipping, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.One].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentClipping, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.One].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxValue, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.VoltageTransientThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.One].Add(StateDetailsMaxSupportedThresholdEnum.VoltageFaultThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // These eight rows repeat the Off rows value for value, so a change to one position
            // does not carry over to the other.
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputVoltageClipping, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Two].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentClipping, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Two].Add(OutputProcessingLine.StateDetailsEnum.PowerLimiterThreshold, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.VoltageMaxValue, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.VoltageTransientThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Two].Add(StateDetailsMaxSupportedThresholdEnum.VoltageFaultThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Checks the local descriptor register first, so its entry replaces the base answer for
        /// the same descriptor. The || short-circuits: the base is asked only on a miss, and its
        /// result then sets details.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
            || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Same local-first lookup for enum ids. Its three voltage entries match the Off and Two
        /// ranges, 100 and 140 V, not the lower One values.
        /// </summary>
        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
            || base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion

        #region RESOURCES        
        /// <summary>
        /// Holds a single entry, MaxMainsCurrentStateDescriptor.Instance, in amperes. Unlike the
        /// other detail objects in this file, it also receives the descriptor itself as its first
        /// argument.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister =
            new Dictionary<StateDescriptor, IStateDetails>()
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) },
            };

        /// <summary>
        /// Keys are boxed enum values, so a lookup matches only on the same enum type and value.
        /// TemperatureMaxValue and VoltageWarningThreshold appear only here and are absent from the
        /// DipSwitch ranges.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister =
            new Dictionary<System.Enum, IStateDetails>()
            {
                { StateDetailsMaxSupportedThresholdEnum.VoltageMaxValue, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.VoltageTransientThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.VoltageFaultThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.TemperatureMaxValue, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.VoltageWarningThreshold, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) }
            };
        #endregion
    }
}
