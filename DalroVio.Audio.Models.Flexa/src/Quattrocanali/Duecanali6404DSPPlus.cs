/*
 * Describes the 6404 DSP+ amplifier model by supplying its fixed value ranges. A static
 * constructor fills two shared registers once. One register is keyed by limiter-threshold enum
 * values, the other by a state descriptor for the maximum mains current. initChangeableRange adds
 * per-DipSwitch entries for voltage, current, power and limiter thresholds to the inherited
 * ChangeableRange table. Both TryExtractStateDetails overrides consult the shared registers first
 * and fall back to the inherited lookup, so an entry here shadows any the base returns for the
 * same key.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    using Components = DalroVio.Audio.Components;

    /// <summary>
    /// Concrete model; the display names, AES67 interfaces and the "_P" version suffix come from
    /// DuecanaliDspPlus.
    /// </summary>
    public class Duecanali6404DspPlus : DuecanaliDspPlus
    {
        #region private static readonly members
        /// <summary>
        /// Keyed by descriptor instance and read only by the descriptor overload of
        /// TryExtractStateDetails; static, so every instance shares it.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Read by the enum overload of TryExtractStateDetails; it holds all five limiter
        /// thresholds, including PowerLimiter and CurrentLimiter, which initChangeableRange does
        /// not add per DipSwitch.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;
        #endregion
        #region constructors & destructor
        /// <summary>
        /// DuecanaliDspPlus appends "_P", so the version passed further up is "6404-D6404_P".
        /// </summary>
        public Duecanali6404DspPlus()
            : base("D", "6404-D6404", "6404")
        {
        }

        /// <summary>
        /// Runs once before the first instance or static access, so both registers are filled
        /// before either lookup can read them.
        /// </summary>
        static Duecanali6404DspPlus()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new Components.Details.NumericalChangeableStateDetails(0.0, 0, 120, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new Components.Details.NumericalChangeableStateDetails(0.0, 0, 170, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new Components.Details.NumericalChangeableStateDetails(0.0, 0, 170, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new Components.Details.NumericalChangeableStateDetails(0.0, 0, 4000, 0.1, 1, UnitMeasure.Watt)},
                {StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new Components.Details.NumericalChangeableStateDetails(0.0, 0, 60, 0.1, 1, UnitMeasure.Ampere)}

            };
            // Uses the constructor overload that also takes the descriptor itself, unlike the
            // enum-keyed entries above.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {MaxMainsCurrentStateDescriptor.Instance, new Components.Details.NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere)}
            };
        }

        #endregion

        #region public overridden properties
        public override int SortingIndex
        {
            get { return -499; }
        }

        public override string SnapshotModel
        {
            get
            {
                // All arguments are constants, so the result is always "CH4-2-4".
                return string.Format("CH4-{0}-{1}", 2, 4);
            }
        }
        #endregion
        #region non-public overriden methods
        /// <summary>
        /// Fills one block for each of AMP1, AMP2 and AMP3, each with the same eight keys; only the
        /// numbers differ. In every block the RmsLimiter figures equal those of V, and the
        /// PeakLimiter and ClipLimiter figures equal those of V_Peak.
        /// </summary>
        protected override void initChangeableRange()
        {
            // The third argument here is 120, against 70 for AMP2 and 100 for AMP3.
            ChangeableRange[DipSwitch.AMP1].Add(BaseSignalOutput.StateDetailsEnum.V, new Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP1].Add(BaseSignalOutput.StateDetailsEnum.V_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP1].Add(BaseSignalOutput.StateDetailsEnum.I, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP1].Add(BaseSignalOutput.StateDetailsEnum.I_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP1].Add(OutputProcessingLine.StateDetailsEnum.W, new Components.Details.NumericalChangeableStateDetails(0, 0, 3500, 1, 100, UnitMeasure.Watt));
            // These three limiter entries repeat the numbers of the matching entries in
            // m_stateDetailsRegister.
            ChangeableRange[DipSwitch.AMP1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));


            // AMP2 has the smallest voltage figures, while its current and power figures match
            // AMP3.
            ChangeableRange[DipSwitch.AMP2].Add(BaseSignalOutput.StateDetailsEnum.V, new Components.Details.NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP2].Add(BaseSignalOutput.StateDetailsEnum.V_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP2].Add(BaseSignalOutput.StateDetailsEnum.I, new Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP2].Add(BaseSignalOutput.StateDetailsEnum.I_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP2].Add(OutputProcessingLine.StateDetailsEnum.W, new Components.Details.NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.AMP2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // AMP3 voltage figures fall between AMP1 and AMP2, with V at 100 and V_Peak at 140.
            ChangeableRange[DipSwitch.AMP3].Add(BaseSignalOutput.StateDetailsEnum.V, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP3].Add(BaseSignalOutput.StateDetailsEnum.V_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP3].Add(BaseSignalOutput.StateDetailsEnum.I, new Components.Details.NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP3].Add(BaseSignalOutput.StateDetailsEnum.I_Peak, new Components.Details.NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.AMP3].Add(OutputProcessingLine.StateDetailsEnum.W, new Components.Details.NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.AMP3].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP3].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.AMP3].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new Components.Details.NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so a hit in the local register returns true without calling
            // the base. On a miss, the base call overwrites details, and its result is what the
            // caller sees. For example, MaxMainsCurrentStateDescriptor.Instance is answered here,
            // and any other descriptor goes to the base.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Follows the same order as the descriptor overload: the five limiter thresholds come
            // from m_stateDetailsRegister, and every other enum value comes from the base lookup.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion
    }
}
