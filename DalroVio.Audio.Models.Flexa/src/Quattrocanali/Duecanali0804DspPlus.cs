/*
 * Describes the limits of one amplifier model: a fixed sort index, snapshot model string and
 * display name, a static set of limiter and mains-current ranges, and ranges for output quantities
 * in each channel 2/3 DIP-switch mode. Both TryExtractStateDetails overloads look in this class's
 * static dictionaries first and reach the base class only when the key is absent, so entries here
 * shadow inherited ones. initChangeableRange adds the per-mode entries to whatever ChangeableRange
 * returns for each of three switch values.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali0804DspPlus : DuecanaliDspPlus
    {
        #region Fields

        /// <summary>
        /// Shared by every instance and filled once by the static constructor; keyed by descriptor
        /// object for lookups that pass a StateDescriptor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        
        /// <summary>
        /// Shared by every instance and filled once by the static constructor; boxed enum keys
        /// match only on the same enum type and value.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion


        #region Properties

        public override int SortingIndex => -497;

        /// <summary>
        /// The braces hold integer literals, so the interpolated result is always the constant
        /// "CH4-2-3".
        /// </summary>
        public override string SnapshotModel => $"CH4-{2}-{3}";

        public override string Name => "Duecanali 804 DSP+";


        #endregion


        #region Constructors

        /// <summary>
        /// The runtime runs this before the first instance is created or a static member is used,
        /// so both dictionaries are populated before any TryExtractStateDetails call can read them.
        /// </summary>
        static Duecanali0804DspPlus()
        {
            // The third constructor argument here is 100 for RmsLimiter, 140 for PeakLimiter and
            // ClipLimiter, 800 for the watt-based PowerLimiter and 30 for the ampere-based
            // CurrentLimiter; the limiter values match those added later for the parallel and
            // single-connect modes.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                    new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                    new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.PowerLimiter,
                    new NumericalChangeableStateDetails(0, 0, 800, 0.1, 1, UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)
                }
            };

            // Keyed by the shared Instance, so a lookup passing that same Instance finds this
            // entry; the same Instance is also handed to the details object as its first argument.
            m_stateDetailsDescriptorRegister =
                new Dictionary<StateDescriptor, IStateDetails>
                {
                    {
                        MaxMainsCurrentStateDescriptor.Instance,
                        new NumericalChangeableStateDetails(
                            MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere)
                    }
                };
        }

        public Duecanali0804DspPlus() : base("Q", "0804-1604", "0804")
        {

        }

        #endregion


        #region Methods

        protected override void initChangeableRange()
        {
            // Each of the three blocks adds the same eight keys with its own numbers, so each
            // switch mode carries a full set.
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(BaseSignalOutput.StateDetailsEnum.VoltageMax, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(BaseSignalOutput.StateDetailsEnum.RmsMax, new NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(BaseSignalOutput.StateDetailsEnum.PowerIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(BaseSignalOutput.StateDetailsEnum.IrmsMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3Parallel].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Compared with the parallel block, this mode raises the RmsMax third argument from 80
            // to 100 and lowers the RmsLimiter, PeakLimiter and ClipLimiter values from
            // 100/140/140 to 70/100/100.
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(BaseSignalOutput.StateDetailsEnum.VoltageMax, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(BaseSignalOutput.StateDetailsEnum.RmsMax, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(BaseSignalOutput.StateDetailsEnum.PowerIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(BaseSignalOutput.StateDetailsEnum.IrmsMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedBothConnected].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // This mode has the highest VoltageMax and RmsMax values of the three (100 and 140),
            // and its limiter values equal those of the parallel block.
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(BaseSignalOutput.StateDetailsEnum.VoltageMax, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(BaseSignalOutput.StateDetailsEnum.RmsMax, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(BaseSignalOutput.StateDetailsEnum.PowerIrms, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(BaseSignalOutput.StateDetailsEnum.IrmsMax, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Ch2Ch3BridgedSingleConnect].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits: when the local dictionary holds the descriptor, base is never
            // called; otherwise details is overwritten by the base lookup. For example,
            // MaxMainsCurrentStateDescriptor.Instance resolves here, and every other descriptor
            // goes to the base class.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same fallback order as the descriptor overload:
            // StateDetailsMaxSupportedThresholdEnum.PowerLimiter returns the 800 watt entry from
            // this class, while an identifier such as BaseSignalOutput.StateDetailsEnum.VoltageMax
            // is not in this dictionary and is resolved by the base class.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}
