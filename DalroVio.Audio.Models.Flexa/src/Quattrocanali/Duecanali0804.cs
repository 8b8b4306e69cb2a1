/*
 * Describes one amplifier model on top of the shared Duecanali base: fixed identity values, tables
 * of adjustable ranges for each DIP switch position, and lookup of state details by descriptor or
 * by enum id. Both TryExtractStateDetails overrides check this class's static registers before
 * falling back to the base, so an entry here hides any base entry with the same key. The two
 * static registers are built once, shared by every instance, and not changed anywhere in this
 * class.
 */
using System;
using System.Collections.Generic;

using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.DataMining;
using DalroVio.Entities.Components;
using DalroVio.Globalization;


namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali0804 : DuecanaliDante
    {
        /// <summary>
        /// Descriptor-keyed overrides. Its one entry is for maximum mains current, and that entry's
        /// constructor takes the descriptor itself before the numeric arguments and the unit.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
        {
            {
                Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(Audio.Models.Components.Descriptors.MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere)
            }
        };

        /// <summary>
        /// Enum-keyed limiter ranges that the enum overload of TryExtractStateDetails returns no
        /// matter which DIP switch position is active. The RMS, peak and clip entries match the
        /// Disabled and _2 rows below, not the _1 rows. The power and current limiter entries
        /// appear only here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            {
                StateDetailsMaxSupportedThresholdEnum.RmsLimiter,
                new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.PeakLimiter,
                new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.ClipLimiter,
                new NumericalChangeableStateDetails(0, 0,140, 0.1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.PowerLimiter,
                new NumericalChangeableStateDetails(0, 0, 800, 0.1, 1, UnitMeasure.Watt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.CurrentLimiter,
                new NumericalChangeableStateDetails(0, 0, 30, .1, 1, UnitMeasure.Ampere)
            }
        };

        public override Int32 SortingIndex => -497;

        /// <summary>
        /// The two interpolated values are integer constants, so the result is always "CH4-2-3".
        /// </summary>
        public override String SnapshotModel => $"CH4-{2}-{3}";

        public override String Name => "Duecanali 804 DSP+D";


        public Duecanali0804() : base("Q", "0804-1604", "0804")
        {
        }

        /// <summary>
        /// Adds eight ranges for each of the three DIP switch positions. The positions differ only
        /// in their voltage maxima. Across Disabled, _1 and _2, Output goes 70, 70, 100 and
        /// MaxSupportedThreshold goes 80, 100, 140. The RMS, peak and clip limiters are 100, 140,
        /// 140, except under _1, where they are 70, 100, 100. The current, leak current and watt
        /// rows are the same in all three positions.
        /// </summary>
        protected override void initChangeableRange()
        {
            this.ChangeableRange[DipSwitch.Disabled].Add(BaseSignalOutput.StateDetailsEnum.Output, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.Disabled].Add(BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold, new NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.Disabled].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.Disabled].Add(BaseSignalOutput.StateDetailsEnum.CurrentLeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch.Disabled].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            this.ChangeableRange[DipSwitch.Disabled].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.Disabled].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch.Disabled].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));

            // Position _1 raises MaxSupportedThreshold from 80 to 100 compared with Disabled, but
            // lowers every limiter maximum below the Disabled values.
            this.ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.Output, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch._1].Add(BaseSignalOutput.StateDetailsEnum.CurrentLeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch._1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            this.ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));

            // Position _2 has the highest Output and MaxSupportedThreshold maxima of the three
            // positions. Its limiter rows repeat the Disabled values.
            this.ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.Output, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.MaxSupportedThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch._2].Add(BaseSignalOutput.StateDetailsEnum.CurrentLeak, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            this.ChangeableRange[DipSwitch._2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            this.ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            this.ChangeableRange[DipSwitch._2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Because || short-circuits, the base is asked only when the local register has no entry
        /// for the descriptor. On a miss, TryGetValue sets details to its default, and the base
        /// call then overwrites it. So details always comes from the last source that was asked.
        /// </summary>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                    base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Uses the same lookup order as the descriptor overload, but against the enum-keyed
        /// register. For example, RmsLimiter returns this class's 0 to 100 V entry even if the base
        /// defines one. An id that is not in the register, such as an Output id, falls through to
        /// the base.
        /// </summary>
        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                    base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
