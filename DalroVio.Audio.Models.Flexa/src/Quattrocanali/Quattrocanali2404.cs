/*
 * Supplies fixed numeric ranges (minimum, starting point, maximum, step sizes and unit) for the
 * adjustable states of one four-channel amplifier model. Two static registries are built once in
 * the static constructor: one is keyed by state descriptor objects and one by enum ids. The two
 * TryExtractStateDetails overrides check these registries first and fall back to the base class.
 * initChangeableRange fills per-dip-switch tables on the inherited ChangeableRange, so a limit
 * such as the voltage reference depends on the switch position. The model identity strings are
 * passed to the base constructor, and SortingIndex and SnapshotModel are constant overrides.
 */
#region Namespaces

using DalroVio.Audio.Common;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using Descriptors = DalroVio.Audio.Models.Components.Descriptors;
using StateDetails = DalroVio.Audio.Components.Details;
using DalroVio.Globalization;
using DalroVio.Audio.Models.Flexa.Enums;

#endregion Namespaces

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    /// <summary>
    /// Adds nothing to the base class's behaviour beyond model identity and the range tables below,
    /// so any state not listed here resolves through QuattrocanaliDante.
    /// </summary>
    public class Quattrocanali2404 : QuattrocanaliDante
    {
        #region Private Constants And Data

        #region Private Metadata

        /// <summary>
        /// Registry of the available state descriptors related to the <see  cref="StateDetails"/>
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Registry of the available state descriptors related to the <see  cref="StateDetails"/>
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion Private Metadata

        #endregion Private Constants And Data

        #region Constructor(s)

        /// <summary>
        /// Constant value with no computation, returned as is on every call.
        /// </summary>
        public override int SortingIndex => -498;

        /// <summary>
        /// Both placeholders are literal constants, so this always evaluates to "CH4-4-1".
        /// </summary>
        public override string SnapshotModel => $"CH4-{4}-{1}";

        /// <summary>
        /// Static constructor
        /// </summary>
        static Quattrocanali2404()
        {
            // Enum-keyed limiter ranges. Boxed enum keys compare by type and value, so a value
            // from another enum type with the same number does not match. PowerLimiter (0–2000 W)
            // appears only here. CurrentLimiter here stops at 30 A, while the DipSwitch1 and
            // DipSwitch2 tables below allow 45 A.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 2000, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 30, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Ampere) },
            };

            // Keyed by the descriptor's Instance, so a lookup hits only for a key that equals that
            // instance under StateDescriptor's equality.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { Descriptors.MaxMainsCurrentStateDescriptor.Instance , new StateDetails.NumericalChangeableStateDetails(Descriptors.MaxMainsCurrentStateDescriptor.Instance, minimum: 9, startingPoint: 3, maximum: 9, minimumStep: 1, maximumStep: 3, UnitMeasure.Ampere)}
            };
        }

        /// <summary>
        /// Public Constructor
        /// </summary>
        public Quattrocanali2404() : base(modelPrefix: "Q", modelDigits: "2404-2404", commandSpecialModelNumber: "2404")
        {
        }

        #endregion Constructor(s)

        #region Private Methods

        /// <summary>
        /// Fills three switch positions with ranges that broadly widen from DipSwitch0 to
        /// DipSwitch2. This method indexes the existing per-switch entries of ChangeableRange and
        /// never creates them, so they must already be present. Each key is added once per switch.
        /// </summary>
        protected override void initChangeableRange()
        {
            // DipSwitch0 is the narrowest set: VReference up to 100 V and IReference up to 30 A.
            // It has no CurrentLimiter entry, so that limiter has no range under this switch
            // unless one is supplied elsewhere.
            ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.Polarity, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 70, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.VReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.IReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 30, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch0].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentThreshold, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            // The power entry uses coarser steps than the electrical references (1 W minimum, 100
            // W maximum) and keeps the same 0–1500 W span on all three switches.
            ChangeableRange[DipSwitch.DipSwitch0].Add(OutputProcessingLine.StateDetailsEnum.W, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 1500, minimumStep: 1, maximumStep: 100, units: UnitMeasure.Watt));
            // Limiter ceilings on DipSwitch0 match the static enum registry: RMS 100 V, peak and
            // clip 140 V.
            ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));

            // DipSwitch1 raises IReference to 45 A and adds CurrentLimiter. Its voltage limiters
            // are lower than on DipSwitch0: RMS 70 V, peak and clip 100 V.
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.Polarity, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 70, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.VReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.IReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentThreshold, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch1].Add(OutputProcessingLine.StateDetailsEnum.W, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 1500, minimumStep: 1, maximumStep: 100, units: UnitMeasure.Watt));
            // Example: RmsLimiter allows 0 to 70 V here, in 0.1 V fine steps or 1 V coarse steps,
            // whereas DipSwitch0 and DipSwitch2 allow up to 100 V.
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 70, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Ampere));

            // DipSwitch2 has the widest voltage spans: Polarity up to 100 V and VReference up to
            // 140 V. Its limiter ceilings return to 100/140/140 V and it keeps CurrentLimiter at
            // 45 A.
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.Polarity, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.VReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.IReference, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentThreshold, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.01, maximumStep: 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch2].Add(OutputProcessingLine.StateDetailsEnum.W, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 1500, minimumStep: 1, maximumStep: 100, units: UnitMeasure.Watt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 100, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 140, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new StateDetails.NumericalChangeableStateDetails(minimum: 0, startingPoint: 0, maximum: 45, minimumStep: 0.1, maximumStep: 1, UnitMeasure.Ampere));
        }

        /// <summary>
        /// The short-circuit || calls the base only when the local registry misses; the base call
        /// then overwrites details. Example: passing MaxMainsCurrentStateDescriptor.Instance
        /// returns true with the local entry and never reaches the base.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // When both lookups miss, the result is whatever the base returns, including the value
            // it leaves in details.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Same local-first order for enum ids, so an entry here shadows any range the base class
        /// holds for the same id. Example: RmsLimiter returns 0–100 V.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Only the static enum registry is consulted here. The per-switch ChangeableRange
            // tables are not read by this method, so its result does not depend on switch
            // position.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion Private Methods
    }
}
