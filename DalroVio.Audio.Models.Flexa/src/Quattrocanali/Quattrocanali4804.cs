/*
 * Supplies model-specific numeric limits on top of QuattrocanaliDante. A static constructor fills
 * two lookup tables once, one keyed by enum values and one by state descriptors. The two
 * TryExtractStateDetails overrides check these tables first and fall back to the base lookup only
 * on a miss. initChangeableRange separately fills ChangeableRange with per-DipSwitch entries for
 * the A, B and Unset positions: Unset repeats the A values, and B lowers the voltage-related
 * figures.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali4804 : QuattrocanaliDante
    {
        /// <summary>
        /// Descriptor-keyed overrides. A lookup hits only when the incoming descriptor equals
        /// MaxMainsCurrentStateDescriptor.Instance under StateDescriptor's equality.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Enum-keyed overrides. Boxed enum keys compare by type as well as value, so ids from
        /// different enums that share an underlying number do not collide. The three voltage
        /// limiter entries match the A and Unset rows of initChangeableRange, while PowerLimiter
        /// and CurrentLimiter appear only here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        public override int SortingIndex => -499;

        /// <summary>
        /// The interpolated constants always produce "CH4-4-2".
        /// </summary>
        public override string SnapshotModel => $"CH4-{4}-{2}";

        /// <summary>
        /// Runs once before the type is first used, so both tables are complete before any
        /// TryExtractStateDetails call and are shared by every instance.
        /// </summary>
        static Quattrocanali4804()
        {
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
                    new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Watt)
                },
                {
                    StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                    new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)
                }
            };
            // Unlike the enum entries, this overload also takes the descriptor itself as its first
            // argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15.0, 5.0,
                        15.0, 1.0, 3.0, UnitMeasure.Ampere)
                }
            };
        }

        /// <summary>
        /// Passes three fixed identifiers to the base; the class adds no per-instance state.
        /// </summary>
        public Quattrocanali4804() : base("Q", "4804-4804", "4804")
        {
        }

        /// <summary>
        /// Each DipSwitch position gets the same eight keys. Between A and B only the third
        /// argument differs, and only for voltage entries: RMSVoltage drops from 140 to 100 and
        /// RmsLimiter from 100 to 70, while the current and W entries stay equal.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Output entries use 0.01 and 5 as their last two numbers, the limiter entries use 0.1
            // and 1, and W uses 1 and 100.
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.PeakVoltage,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.RMSVoltage,
                new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.PeakCurrent,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.A].Add(BaseSignalOutput.StateDetailsEnum.RMSCurrent,
                new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.A].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.A].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            // B block: PeakVoltage 100 to 70, PeakLimiter and ClipLimiter 140 to 100; the other
            // entries copy A.
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.PeakVoltage,
                new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.RMSVoltage,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.PeakCurrent,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.B].Add(BaseSignalOutput.StateDetailsEnum.RMSCurrent,
                new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.B].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.B].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            // Unset mirrors A row for row, so an unset switch yields the A figures; changing A
            // without changing Unset makes them diverge.
            ChangeableRange[DipSwitch.Unset].Add(BaseSignalOutput.StateDetailsEnum.PeakVoltage,
                new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Unset].Add(BaseSignalOutput.StateDetailsEnum.RMSVoltage,
                new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Unset].Add(BaseSignalOutput.StateDetailsEnum.PeakCurrent,
                new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Unset].Add(BaseSignalOutput.StateDetailsEnum.RMSCurrent,
                new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Unset].Add(OutputProcessingLine.StateDetailsEnum.W,
                new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Unset].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Unset].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Unset].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Short-circuiting || means the base lookup runs only when the local table misses, so a
        /// local hit shadows any base entry. A null descriptor makes Dictionary.TryGetValue throw
        /// ArgumentNullException before the base is reached.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Same order for enum ids: PowerLimiter resolves here to the 2000 Watt entry without
        /// consulting the base. Ids outside the five local entries, such as RMSVoltage, are
        /// answered entirely by the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
