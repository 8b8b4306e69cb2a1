/*
 * Describes one amplifier model by supplying fixed numeric settings tables to its base class. A
 * static constructor fills two shared lookup tables, one keyed by enum value and one by state
 * descriptor, before any instance is used. The instance constructor passes three identifying
 * strings to the base. initChangeableRange adds per-enum entries for three dip-switch positions.
 * The two TryExtractStateDetails overrides check this class's tables first and defer to the base
 * on a miss, so a key in both places resolves to the value given here.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali4804DspPlus : QuattrocanaliDspPlus
    {
        /// <summary>
        /// Shared by every instance; holds only the mains-current entry, looked up by descriptor
        /// object.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Shared by every instance; holds five limiter threshold entries keyed by enum value.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #region Properties
        public override int SortingIndex => -499;
        /// <summary>
        /// string.Format fills the two placeholders with the constants 4 and 2, so this always
        /// yields "CH4-4-2".
        /// </summary>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 2);
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// The runtime runs this once, before the first instance is created or a static member is
        /// used, so both tables are filled before either override can read them.
        /// </summary>
        static Quattrocanali4804DspPlus()
        {
            // The Rms, Peak and Clip entries repeat the arguments that initChangeableRange gives
            // the same keys under DipSwitch.Main. PowerLimiter and CurrentLimiter appear only
            // here.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { Enums.StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Watt) },
                { Enums.StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) }
            };

            // Unlike the enum-keyed entries, this one also passes the descriptor instance to
            // NumericalChangeableStateDetails ahead of its numbers.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
            };
        }

        public Quattrocanali4804DspPlus() : base("Q", "4804-4804", "4804")
        {
        }

        #endregion //Constructors

        #region Protected Methods

        /// <summary>
        /// Each call dereferences ChangeableRange for Main, BW70 and HiZ70, so the base must
        /// already hold a collection for each of those switches when this runs.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Main].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Main].Add(BaseSignalOutput.StateDetailsEnum.DcOffset, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Main].Add(BaseSignalOutput.StateDetailsEnum.TargetCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Main].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Main].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Main].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Main].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Main].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // BW70 uses smaller numbers than Main for Gain (70 vs 100), DcOffset (100 vs 140) and
            // the Rms, Peak and Clip limiters (70/100/100 vs 100/140/140). Its TargetCurrent,
            // MaxCurrentLimit and W entries are the same as Main's.
            ChangeableRange[DipSwitch.BW70].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BW70].Add(BaseSignalOutput.StateDetailsEnum.DcOffset, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BW70].Add(BaseSignalOutput.StateDetailsEnum.TargetCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BW70].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.BW70].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.BW70].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BW70].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.BW70].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // HiZ70 repeats Main's arguments entry for entry.
            ChangeableRange[DipSwitch.HiZ70].Add(BaseSignalOutput.StateDetailsEnum.Gain, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HiZ70].Add(BaseSignalOutput.StateDetailsEnum.DcOffset, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HiZ70].Add(BaseSignalOutput.StateDetailsEnum.TargetCurrent, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.HiZ70].Add(BaseSignalOutput.StateDetailsEnum.MaxCurrentLimit, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.HiZ70].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.HiZ70].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HiZ70].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.HiZ70].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Because || short-circuits, the base is consulted only when the local lookup fails. On
        /// that path TryGetValue has set details to null, and the base call then overwrites it, so
        /// the caller receives the base's result and value.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                   || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Works like the descriptor overload, with enum keys. For example, PowerLimiter is
        /// answered from the local table without reaching the base, while a key absent here, such
        /// as Gain, falls through to the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                   || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion //Protected Methods
    }
}
