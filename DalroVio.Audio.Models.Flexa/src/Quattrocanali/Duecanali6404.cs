/*
 * Supplies one model's fixed numeric ranges and identifiers on top of DuecanaliDante. Two static
 * registers are built once by the static constructor and shared by every instance. One maps
 * limiter enums to NumericalChangeableStateDetails, the other maps one state descriptor. The two
 * TryExtractStateDetails overrides look in these registers first and fall back to the base lookup
 * on a miss. initChangeableRange fills ChangeableRange with separate output, power and limiter
 * ranges for each of three DipSwitch settings. The constructor passes fixed identifier strings to
 * the base, and SnapshotModel and SortingIndex return constants.
 */
namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Components.Descriptors;
    using DalroVio.Audio.Models.Flexa.Enums;
    using DalroVio.Entities.Components;
    using DalroVio.Globalization;
    using System;
    using System.Collections.Generic;

    public class Duecanali6404 : DuecanaliDante
    {
        /// <summary>
        /// Holds a single key, MaxMainsCurrentStateDescriptor.Instance, so a lookup matches only
        /// when the descriptor's Equals and GetHashCode treat it as that instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Keys are boxed enum values, and enum equality includes the enum type. A value from
        /// another enum with the same number does not match.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override int SortingIndex
        {
            get
            {
                return -499;
            }
        }

        public override string SnapshotModel
        {
            get
            {
                // Always yields "CH4-2-4", because both format arguments are constants.
                return string.Format("CH4-{0}-{1}", 2, 4);
            }
        }

        #region Construct/Destruct
        /// <summary>
        /// Runs once, before the type is first used, so every instance reads the same detail
        /// objects rather than getting its own copies.
        /// </summary>
        static Duecanali6404()
        {
            // Covers five limiter kinds. The PowerLimiter (4000, Watt) and CurrentLimiter (60,
            // Ampere) entries exist only here; ChangeableRange below has no entries for them.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                    new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1 ,UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                    new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1 ,UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                    new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.PowerLimiter,
                    new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                    new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Ampere)
                }
            };

            // Unlike the enum-keyed entries, this constructor call takes the descriptor itself as
            // its first argument, ahead of the numeric values.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                //MaxMainsCurrent
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance,
                        15,5, 15, 1, 3,UnitMeasure.Ampere)
                }
            };
        }

        public Duecanali6404()
            : base("D", "6404-D6404", "6404")
        {
        }
        #endregion Construct/Destruct

        protected override void initChangeableRange()
        {
            // Signal block with eight keys. Its RmsLimiter, PeakLimiter and ClipLimiter entries
            // repeat the static register's values (120, 170 and 170 with the same step arguments).
            // Editing one copy leaves the other unchanged.
            ChangeableRange[DipSwitch.Signal].Add(BaseSignalOutput.StateDetailsEnum.O1, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Signal].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Signal].Add(BaseSignalOutput.StateDetailsEnum.A1, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Signal].Add(BaseSignalOutput.StateDetailsEnum.A2, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Signal].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 3500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Signal].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Signal].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Signal].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));

            // HalfSignal lowers every upper bound from the Signal block: for example, RmsLimiter
            // drops from 120 to 70 and W drops from 3500 to 2500.
            ChangeableRange[DipSwitch.HalfSignal].Add(BaseSignalOutput.StateDetailsEnum.O1, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HalfSignal].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HalfSignal].Add(BaseSignalOutput.StateDetailsEnum.A1, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.HalfSignal].Add(BaseSignalOutput.StateDetailsEnum.A2, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.HalfSignal].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.HalfSignal].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HalfSignal].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HalfSignal].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // MinSignal sits between the other two for the voltage keys (RmsLimiter 100, V 140)
            // and reuses the HalfSignal values for A1, A2 and W.
            ChangeableRange[DipSwitch.MinSignal].Add(BaseSignalOutput.StateDetailsEnum.O1, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.MinSignal].Add(BaseSignalOutput.StateDetailsEnum.V, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.MinSignal].Add(BaseSignalOutput.StateDetailsEnum.A1, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.MinSignal].Add(BaseSignalOutput.StateDetailsEnum.A2, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.MinSignal].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.MinSignal].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.MinSignal].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.MinSignal].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so the base lookup runs only when this register misses. On a
            // hit, this class's entry wins even if the base also knows the descriptor. On a miss,
            // details comes from the base call.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same precedence for enum ids. For example, PowerLimiter returns the 4000 W entry
            // from m_stateDetailsRegister without consulting the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);

        }
    }

}
