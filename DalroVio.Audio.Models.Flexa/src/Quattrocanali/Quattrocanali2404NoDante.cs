/*
 * Describes one amplifier model by supplying fixed numeric ranges for its output and limiter
 * settings on top of a shared base class. Two static registers, built once in the static
 * constructor, hold ranges looked up by state descriptor or by enum id. Both
 * TryExtractStateDetails overrides check these registers before falling back to the base.
 * initChangeableRange fills a separate per-DipSwitch table whose ranges differ by switch position,
 * and constant overrides supply the sort key and the snapshot model string.
 */
namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    using System;
    using System.Collections.Generic;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;


    public class Quattrocanali2404NoDante : QuattrocanaliNoDante
    {
        /// <summary>
        /// Keyed by descriptor object, so a lookup hits only when the descriptor passed in equals
        /// the MaxMainsCurrentStateDescriptor singleton registered below.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Keyed by boxed enum values, and enum equality includes the enum type, so a value from
        /// another enum with the same number will not match. It holds a PowerLimiter range, which
        /// none of the DipSwitch tables in initChangeableRange contain.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override int SortingIndex
        {
            get { return -498; }
        }

        public override string SnapshotModel
        {
            get
            {
                // The arguments are constants, so every call yields the same string, "CH4-4-1".
                return string.Format("CH4-{0}-{1}", 4, 1);
            }
        }

        /// <summary>
        /// static constructor.
        /// </summary>
        static Quattrocanali2404NoDante()
        {
            // Static, so both registers are shared by every instance and built once before first
            // use; afterwards the code here only reads them.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) }
            };

            // The singleton descriptor is used both as the key and as the first argument of its
            // own details object.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere) }
            };
        }

        public Quattrocanali2404NoDante()
            : base("Q", "2404-2404", "2404")
        {
        }

        /// <summary>
        /// Each of the three positions gets the four BaseSignalOutput ranges, a watt range and
        /// limiter ranges. The indexer calls assume ChangeableRange already holds entries for
        /// positions 0, 1 and 2. Position 0 adds no CurrentLimiter range, unlike positions 1 and 2.
        /// </summary>
        protected override void initChangeableRange()
        {
            //GAIN
            ChangeableRange[(DipSwitch)0].Add((BaseSignalOutput.StateDetailsEnum)0, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)0].Add((BaseSignalOutput.StateDetailsEnum)3, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            // In position 0 this upper bound is 30 A, while positions 1 and 2 use 45 A for the
            // same id.
            ChangeableRange[(DipSwitch)0].Add((BaseSignalOutput.StateDetailsEnum)1, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)0].Add((BaseSignalOutput.StateDetailsEnum)2, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)0].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            //UU Limiter
            ChangeableRange[(DipSwitch)0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // Position 1 lowers the Rms, Peak and Clip limiter tops to 70, 100 and 100 V, against
            // 100, 140 and 140 V in positions 0 and 2.
            ChangeableRange[(DipSwitch)1].Add((BaseSignalOutput.StateDetailsEnum)0, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)1].Add((BaseSignalOutput.StateDetailsEnum)3, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)1].Add((BaseSignalOutput.StateDetailsEnum)1, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)1].Add((BaseSignalOutput.StateDetailsEnum)2, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            //UU Limiter
            ChangeableRange[(DipSwitch)1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)1].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

            // Position 2 raises the tops for ids 0 and 3 to 100 and 140 V, matching its higher
            // limiter ceilings.
            ChangeableRange[(DipSwitch)2].Add((BaseSignalOutput.StateDetailsEnum)0, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)2].Add((BaseSignalOutput.StateDetailsEnum)3, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)2].Add((BaseSignalOutput.StateDetailsEnum)1, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)2].Add((BaseSignalOutput.StateDetailsEnum)2, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[(DipSwitch)2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            //UU Limiter
            ChangeableRange[(DipSwitch)2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[(DipSwitch)2].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so a hit in the local register wins and the base is never
            // asked. On a miss, TryGetValue sets details to null and the base call then overwrites
            // it.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The same local-first lookup by enum id: for example, PowerLimiter returns the local
            // 0–2000 W range, while any id outside the five registered keys is resolved by the
            // base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
