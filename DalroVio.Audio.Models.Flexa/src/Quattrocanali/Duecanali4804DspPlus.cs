/*
 * Defines the electrical limits for one amplifier model. Two static registers, filled once and
 * shared by every instance, map limiter identifiers and a mains-current descriptor to numeric
 * ranges with units. initChangeableRange adds per-DipSwitch-mode ranges for output measurements
 * and limiter thresholds. The two TryExtractStateDetails overloads check the model's own register
 * first and defer to the base class only on a miss, so entries here shadow inherited ones.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali4804DspPlus : DuecanaliDspPlus
    {
        #region Fields

        /// <summary>
        /// Register keyed by descriptor object, read only by the descriptor overload of
        /// TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Register keyed by enum value, read only by the enum overload of TryExtractStateDetails;
        /// these ranges do not depend on the DipSwitch mode.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion

        #region Public Properties

        public override int SortingIndex
        {
            get { return -499; }
        }

        public override string SnapshotModel
        {
            // All interpolated parts are integer literals, so this always yields "CH4-2-0".
            get { return $"CH4-{2}-{0}"; }
        }

        #endregion

        #region Constructor

        static Duecanali4804DspPlus()
        {
            // Within each unit the limiter entries differ only in the third argument: RMS 100 V,
            // peak and clip 140 V, power 4000 W, current 60 A.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt)},
                {StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Watt)},
                {StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Ampere)}
            };

            // Single entry, keyed by the shared Instance of the mains-current descriptor, so a
            // lookup must pass a key that the dictionary treats as equal to that object.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                {MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15 , 5 , 15, 1,3, UnitMeasure.Ampere)},
            };
        }

        public Duecanali4804DspPlus()
            : base("D", "4804-D4804", "4804")
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Each of the three modes receives the same eight keys. Bridged and Stereo get identical
        /// values, while ParallelFrontBack lowers the voltage ceilings: DC and RMS limiter go from
        /// 100 to 70 V, and sum, peak limiter and clip limiter go from 140 to 100 V. Current and
        /// power ranges are the same in all modes.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Bridged].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridged].Add(BaseSignalOutput.StateDetailsEnum.Sum, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridged].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Bridged].Add(BaseSignalOutput.StateDetailsEnum.Peak, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            // Output power tops out at 2500 W with a step of 1 in every mode, below the 4000 W
            // ceiling of the mode-independent PowerLimiter entry.
            ChangeableRange[DipSwitch.Bridged].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            // The Bridged limiter ceilings match the static register: 100 V for RMS and 140 V for
            // peak and clip.
            ChangeableRange[DipSwitch.Bridged].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridged].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Bridged].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // ParallelFrontBack is the only mode with reduced voltage limits; the current entries
            // below stay at 45 A and 60 A.
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(BaseSignalOutput.StateDetailsEnum.Sum, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(BaseSignalOutput.StateDetailsEnum.Peak, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.ParallelFrontBack].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // Stereo repeats the Bridged values entry for entry.
            ChangeableRange[DipSwitch.Stereo].Add(BaseSignalOutput.StateDetailsEnum.DC, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Stereo].Add(BaseSignalOutput.StateDetailsEnum.Sum, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Stereo].Add(BaseSignalOutput.StateDetailsEnum.I, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Stereo].Add(BaseSignalOutput.StateDetailsEnum.Peak, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Stereo].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Stereo].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Stereo].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Stereo].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The || short-circuits, so when the descriptor is found locally the base is never called
        /// and details holds the local range. On a miss, the base call overwrites details and
        /// supplies the result; for example, the mains-current Instance resolves here and every
        /// other descriptor goes to the base.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// The five limiter identifiers resolve here, so PowerLimiter always yields the 4000 W
        /// range from this class. Any other enum value, including the output measurement keys, is
        /// answered by the base class.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                || base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion
    }
}
