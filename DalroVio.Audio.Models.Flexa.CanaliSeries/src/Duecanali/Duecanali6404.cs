/*
 * Describes one amplifier model in the Duecanali series by supplying fixed tables of numerical
 * state details that its base types consult. A static constructor fills two shared registers once
 * per type: one keyed by enum identifier and one by state descriptor. The two
 * TryExtractStateDetails overrides look in these registers first and fall back to the base lookup
 * only on a miss. Separately, the initChangeableRange override fills the ChangeableRange tables
 * for the Out1, Out2 and Cap1 switch positions, giving each the same eight keys but its own
 * values.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    /// <summary>
    /// This concrete model takes all its Dante capabilities from DuecanaliDante and adds only the
    /// model identity, the snapshot name and the value tables.
    /// </summary>
    public class Duecanali6404 : DuecanaliDante
    {
        #region Private static members

        /// <summary>
        /// Shared by every instance and looked up by descriptor equality, so a descriptor listed
        /// here hides whatever the base would return for it.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keys are boxed enum values, so a lookup hits only for the same enum type and member;
        /// Temperature and SupplyVoltage appear here but in none of the per-switch tables below.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Public methods

        /// <summary>
        /// Formats to "CH4-2-4"; both numbers are constants, so the result never varies.
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 2, 4);

        #endregion

        #region Static constructor

        /// <summary>
        /// Runs once, before the type is first used, so both registers are filled before any
        /// instance can call TryExtractStateDetails.
        /// </summary>
        static Duecanali6404()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.SupplyVoltage, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Volt) }
            };

            // This register holds a single entry, and unlike the enum entries it also passes the
            // descriptor itself as the first argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,
                        15, 5, 15, 1, 3, UnitMeasure.Ampere)
                }
            };
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes the prefix, version and name-suffix strings up through DuecanaliDante unchanged.
        /// </summary>
        public Duecanali6404() : base("D", "6404-D6404", "6404")
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Each of the three switch positions gets the same eight keys in the same order: four
        /// signal-output values, the processing-line power limit and three max-supported
        /// thresholds. Only the numbers differ; for example, PowerLimit gets 3500 for Out1 against
        /// 2500 for Out2 and Cap1. The indexer must already return a collection for each position.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Out1]
                .Add(BaseSignalOutput.StateDetailsEnum.VoltageRms, new NumericalChangeableStateDetails(0.0, 0.0, 120.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out1]
                .Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0.0, 0.0, 170.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out1]
                .Add(BaseSignalOutput.StateDetailsEnum.CurrentRms, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Out1]
                .Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Out1]
                .Add(OutputProcessingLine.StateDetailsEnum.PowerLimit, new NumericalChangeableStateDetails(0.0, 0.0, 3500.0, 1, 100.0, UnitMeasure.Watt));

            // These three threshold keys also appear in the static register; the entries here are
            // separate objects whose values change with the switch position.
            ChangeableRange[DipSwitch.Out1]
                .Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0.0, 0.0, 120.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out1]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(0.0, 0.0, 170.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out1]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new NumericalChangeableStateDetails(0.0, 0.0, 170.0, 0.1, 1, UnitMeasure.Volt));
            // ChangeableRange end


            ChangeableRange[DipSwitch.Out2]
                .Add(BaseSignalOutput.StateDetailsEnum.VoltageRms, new NumericalChangeableStateDetails(0.0, 0.0, 70.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out2]
               .Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out2]
               .Add(BaseSignalOutput.StateDetailsEnum.CurrentRms, new NumericalChangeableStateDetails(0.0, 0.0, 45.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Out2]
               .Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Out2]
                .Add(OutputProcessingLine.StateDetailsEnum.PowerLimit, new NumericalChangeableStateDetails(0.0, 0.0, 2500, 1, 100.0, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Out2]
               .Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0.0, 0.0, 70.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out2]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Out2]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1, UnitMeasure.Volt));
            // ChangeableRange end



            ChangeableRange[DipSwitch.Cap1]
                .Add(BaseSignalOutput.StateDetailsEnum.VoltageRms, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Cap1]
               .Add(BaseSignalOutput.StateDetailsEnum.VoltagePeak, new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.01, 5.0, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Cap1]
               .Add(BaseSignalOutput.StateDetailsEnum.CurrentRms, new NumericalChangeableStateDetails(0.0, 0.0, 45.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Cap1]
               .Add(BaseSignalOutput.StateDetailsEnum.CurrentPeak, new NumericalChangeableStateDetails(0.0, 0.0, 60.0, 0.01, 5.0, UnitMeasure.Ampere));

            ChangeableRange[DipSwitch.Cap1]
                .Add(OutputProcessingLine.StateDetailsEnum.PowerLimit, new NumericalChangeableStateDetails(0.0, 0.0, 2500, 1, 100.0, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Cap1]
               .Add(StateDetailsMaxSupportedThresholdEnum.Power, new NumericalChangeableStateDetails(0.0, 0.0, 100.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Cap1]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsCurrent, new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Cap1]
                .Add(StateDetailsMaxSupportedThresholdEnum.MainsVoltage, new NumericalChangeableStateDetails(0.0, 0.0, 140.0, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The short-circuit order matters: the local descriptor register wins, and
        /// base.TryExtractStateDetails runs only on a miss, where it overwrites the default that
        /// TryGetValue left in details. For MaxMainsCurrentStateDescriptor.Instance the base is
        /// never consulted.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                  base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Same precedence as the descriptor overload: StateDetailsMaxSupportedThresholdEnum.Power,
        /// for example, returns the local entry, while an enum missing from the register falls
        /// through to the base and returns whatever it reports.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                  base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
