/*
 * Describes one device model for the surrounding framework. It returns a fixed sorting index and
 * snapshot model string, and fills per-dip-switch changeable ranges when the base calls
 * initChangeableRange. Two static tables answer state-detail lookups before the base class is
 * asked, so entries here override any base entries with the same key. The static constructor fills
 * both tables once, before any instance exists or any lookup runs.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Duecanali4804 : DuecanaliDante
    {
        /// <summary>
        /// Keyed by descriptor object, so a lookup matches only through the descriptor's equality;
        /// the one key here is the shared MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Enum keys are boxed and compare by enum type as well as value, so members of different
        /// enums with equal numbers never collide.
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
                // Formats the constants 2 and 0, so the result is always "CH4-2-0".
                return string.Format("CH4-{0}-{1}", 2, 0);
            }
        }

        static Duecanali4804()
        {
            // The Rms, Peak and Clip maxima (100, 140, 140 V) match the DipSwitch1 and DipSwitch3
            // rows in initChangeableRange. The Power (4000 W) and Current (60 A) limiter entries
            // have no per-dip-switch counterpart there.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0d, 0d, 100d, 0.1, 1d, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0d, 0d, 140d, 0.1, 1d, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0d, 0d, 4000d, 0.1, 1d, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0d, 0d, 60d, 0.1, 1d, UnitMeasure.Ampere) },
            };

            // Unlike the enum table, this entry passes its descriptor into the details object as
            // the first argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15d , 5d, 15d, 1d, 3d, UnitMeasure.Ampere) },
            };
        }


        public Duecanali4804() : base("D", "4804-D4804", "4804")
        {
        }

        /// <summary>
        /// Gives each of the three dip-switch positions the same eight keys, so a lookup for any of
        /// these keys succeeds on all three positions. Only the maximum values differ between
        /// positions.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Signal-output rows use a 0.01 step and 5 as the fifth argument, while the threshold
            // rows below use 0.1 and 1. The W row uses 1 and 100.
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.ClipOnLimit, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch1].Add(BaseSignalOutput.StateDetailsEnum.PeakLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // DipSwitch2 lowers only the voltage-type ceilings: Voltage 100→70, ClipOnLimit
            // 140→100, RmsLimiter 100→70, and Peak/Clip limiters 140→100. The Current, PeakLimit
            // and W ceilings stay as on the other positions.
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.ClipOnLimit, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch2].Add(BaseSignalOutput.StateDetailsEnum.PeakLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // DipSwitch3 repeats the DipSwitch1 values exactly, so a change meant for both must be
            // made in both blocks.
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput.StateDetailsEnum.Voltage, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput.StateDetailsEnum.ClipOnLimit, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput.StateDetailsEnum.Current, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch3].Add(BaseSignalOutput.StateDetailsEnum.PeakLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.DipSwitch3].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.DipSwitch3].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Checks the local table first and falls back to the base only on a miss, so a local entry
        /// shadows the base for the same descriptor. On a miss, the base call overwrites the out
        /// value that TryGetValue left at null. Its result is returned as is.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            if (!m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
                return base.TryExtractStateDetails(descriptor, out details);

            return true;
        }

        /// <summary>
        /// Same shadowing as the descriptor overload. For example, PowerLimiter resolves here to
        /// the 4000 W entry and never reaches the base. Keys such as
        /// BaseSignalOutput.StateDetailsEnum.Voltage go to the base, because this table holds only
        /// the five limiter keys and ChangeableRange is not consulted here.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            if (!m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
                return base.TryExtractStateDetails(stateDetailsId, out details);

            return true;
        }
    }
}
