/*
 * Describes one model of the DuecanaliDante family by supplying its model strings and the numeric
 * ranges its settings may take. A static constructor fills two class-wide lookup tables that every
 * instance shares: one keyed by enum value and one keyed by state descriptor. The two
 * TryExtractStateDetails overrides check these tables first and pass any miss to the base class.
 * The initChangeableRange override fills ChangeableRange with per-key ranges for three DipSwitch
 * modes.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using static DalroVio.Audio.Common.BaseSignalOutput;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali1604 : DuecanaliDante
    {
        /// <summary>
        /// Formats to "CH4-2-3". Both numbers are fixed, so every instance reports the same
        /// snapshot model.
        /// </summary>
        public override string SnapshotModel => String.Format("CH4-{0}-{1}", 2, 3);

        #region private static methods
        /// <summary>
        /// Lookup keyed by descriptor object. It holds a single entry, for
        /// MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Lookup keyed by Enum, so values from different enum types can share one table. It holds
        /// five threshold entries.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;
        /// <summary>
        /// Runs once per type before first use, so both tables are filled before any instance can
        /// query them.
        /// </summary>
        static Duecanali1604()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                { StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh1, new NumericalChangeableStateDetails( 0.0, 0, 100, 0.1, 1, UnitMeasure.Watt ) },
                { StateDetailsMaxSupportedThresholdEnum.HardLimitThreshold, new NumericalChangeableStateDetails( 0.0, 0, 140, 0.1, 1, UnitMeasure.Ampere ) },
                { StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh2, new NumericalChangeableStateDetails( 0.0, 0, 140, 0.1, 1, UnitMeasure.Volt ) },
                { StateDetailsMaxSupportedThresholdEnum.NominalTemperatureValue, new NumericalChangeableStateDetails( 0.0, 0, 1600, 0.1, 1, UnitMeasure.Celsius ) },
                { StateDetailsMaxSupportedThresholdEnum.PowerSupplyForTemperature, new NumericalChangeableStateDetails( 0.0, 0, 30, 0.1, 1, UnitMeasure.Volt ) },
            };

            // This entry uses the overload that takes the descriptor itself as its first argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails( MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere) },
            };
        }
        #endregion

        #region constructor
        /// <summary>
        /// Passes three fixed identification strings to the base constructor.
        /// </summary>
        public Duecanali1604() : base("Q", "1604-1604", "1604")
        {
        }
        #endregion

        #region protected and private methods
        /// <summary>
        /// Each DipSwitch mode gets the same eight keys. For a given key, only the third numeric
        /// argument differs between modes. For example, MaximumSupportedOutputVoltage gets 120
        /// under Peak, 100 under Rms and 140 under Hybrid_Hybrid_Peak, while the two current keys
        /// and the power key are identical in all three modes.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 85, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsEnum.MaximumSupportedOutputVoltage, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsEnum.MaximumOutputCurrentPeak, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsEnum.MaximumSupportedOutputCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            // This key comes from OutputProcessingLine's enum rather than the enum used above, so
            // one mode's table mixes enum types.
            ChangeableRange[DipSwitch.Peak].Add(OutputProcessingLine.StateDetailsEnum.MaxAdmittedRmsInOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsMaxSupportedThresholdEnum.HardLimitThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Peak].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh2, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Rms has the lowest values of the three modes for every voltage key. For example,
            // PeakOutputThreshold is 70 here, 85 under Peak and 100 under Hybrid_Hybrid_Peak.
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsEnum.MaximumSupportedOutputVoltage, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsEnum.MaximumOutputCurrentPeak, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsEnum.MaximumSupportedOutputCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Rms].Add(OutputProcessingLine.StateDetailsEnum.MaxAdmittedRmsInOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh1, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsMaxSupportedThresholdEnum.HardLimitThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Rms].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh2, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // Hybrid_Hybrid_Peak has the highest voltage values of the three modes.
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsEnum.MaximumSupportedOutputVoltage, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsEnum.MaximumOutputCurrentPeak, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsEnum.MaximumSupportedOutputCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(OutputProcessingLine.StateDetailsEnum.MaxAdmittedRmsInOutputPower, new NumericalChangeableStateDetails(0, 0, 2000, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsMaxSupportedThresholdEnum.HardLimitThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Hybrid_Hybrid_Peak].Add(StateDetailsMaxSupportedThresholdEnum.SoftLimitThresholdCh2, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The short-circuit order matters: a hit in the local table returns true without
        /// consulting the base, so local entries override any base entry for the same descriptor.
        /// On a miss, TryGetValue leaves details at its default and the base call then assigns it.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// Same pattern for enum keys. For example, HardLimitThreshold resolves locally to the
        /// entry whose third argument is 140, in amperes. Any key outside the five local entries
        /// falls through to the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion
    }
}
