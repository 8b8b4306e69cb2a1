/*
 * Describes the capabilities of the "1204" Quattrocanali model by overriding members of
 * QuattrocanaliDante. Two static registers hold model-specific state details, one keyed by state
 * descriptor and one keyed by enum value. Both TryExtractStateDetails overrides check their
 * register first and fall back to the base class. initChangeableRange fills a separate set of
 * ranges for each DIP switch slot. These slot ranges are independent of the registers, and the
 * values differ from slot to slot.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Globalization;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali1204 : QuattrocanaliDante
    {
        public override int SortingIndex
        {
            // A constant that does not depend on instance state.
            get { return -498; }
        }        

        public override string SnapshotModel
        {
            // The format always receives the same arguments, so this always returns "CH4-4-1".
            get { return string.Format("CH4-{0}-{1}", 4, 1); }
        }

        #region State Details

        /// <summary>
        /// It is static readonly and assigned only in the static constructor, so every instance
        /// shares one table that is filled before first use.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Keys are boxed enum values, and Enum.Equals matches only the same enum type and value. A
        /// value of another enum type with the same number misses here and falls through to the
        /// base lookup. PowerLimiter appears only in this table, not in any slot range.
        /// </summary>
        private static readonly Dictionary<System.Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 1200, .1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, .1, 1, UnitMeasure.Ampere) }
        };

        static Quattrocanali1204()
        {
            // Holds a single entry, keyed by the shared MaxMainsCurrentStateDescriptor.Instance.
            // Unlike the other entries in this file, its details object also takes the descriptor
            // as its first argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {   MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere)
                }
            };
        }

        #endregion State Details

        /// <summary>
        /// The three identifying strings are passed straight to the base constructor.
        /// </summary>
        public Quattrocanali1204() : base("Q", "1204-2404", "1204")
        {
        }

        protected override void initChangeableRange()
        {
            // Slot1 gets eight entries and has no CurrentLimiter entry, while Slot2 and Slot3 each
            // add one. Its limiter values (100/140/140) match the static enum register.
            ChangeableRange[DipSwitch.Slot1].Add(BaseSignalOutput.StateDetailsEnum.AmpGain, new NumericalChangeableStateDetails(0, 0, 70, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot1].Add(BaseSignalOutput.StateDetailsEnum.MaxInputLevel, new NumericalChangeableStateDetails(0, 0, 80, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot1].Add(BaseSignalOutput.StateDetailsEnum.NominalLoad, new NumericalChangeableStateDetails(0, 0, 30, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot1].Add(BaseSignalOutput.StateDetailsEnum.MaxContinousLoad, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Slot1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));

            // Slot2 uses higher third arguments than Slot1 for MaxInputLevel (100 vs 80) and
            // NominalLoad (45 vs 30). Its Rms/Peak/Clip limiter values (70/100/100) are lower than
            // those in the static register.
            ChangeableRange[DipSwitch.Slot2].Add(BaseSignalOutput.StateDetailsEnum.AmpGain, new NumericalChangeableStateDetails(0, 0, 70, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot2].Add(BaseSignalOutput.StateDetailsEnum.MaxInputLevel, new NumericalChangeableStateDetails(0, 0, 100, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot2].Add(BaseSignalOutput.StateDetailsEnum.NominalLoad, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot2].Add(BaseSignalOutput.StateDetailsEnum.MaxContinousLoad, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Slot2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot2].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, .1, 1, UnitMeasure.Ampere));

            // Slot3 repeats Slot2's entries, except that AmpGain, MaxInputLevel and the three
            // voltage limiters use 100, 140 and 100/140/140.
            ChangeableRange[DipSwitch.Slot3].Add(BaseSignalOutput.StateDetailsEnum.AmpGain, new NumericalChangeableStateDetails(0, 0, 100, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot3].Add(BaseSignalOutput.StateDetailsEnum.MaxInputLevel, new NumericalChangeableStateDetails(0, 0, 140, .01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot3].Add(BaseSignalOutput.StateDetailsEnum.NominalLoad, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot3].Add(BaseSignalOutput.StateDetailsEnum.MaxContinousLoad, new NumericalChangeableStateDetails(0, 0, 45, .01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Slot3].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Slot3].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot3].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot3].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, .1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Slot3].Add(StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 45, .1, 1, UnitMeasure.Ampere));
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Because || short-circuits, the base lookup runs only when the local table misses. On
            // a miss, the base call overwrites the default that TryGetValue left in details. A
            // null descriptor makes Dictionary.TryGetValue throw before the base is reached.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(System.Enum stateDetailsId, out IStateDetails details)
        {
            // Works the same way as the descriptor overload: the five enum entries shadow whatever
            // the base class defines for the same keys.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
