/*
 * Describes one model without Dante by giving fixed model strings and value-range tables to its
 * base classes. Two static dictionaries hold this model's state details, one looked up by
 * descriptor and one by enum id. The two TryExtractStateDetails overrides check these first and
 * fall back to the base lookup on a miss. initChangeableRange fills one table per DIP-switch
 * position, giving positions 0, 1 and 2 the same eight keys with different ranges. The constructor
 * passes its version strings through DuecanaliNoDante, which appends _ND before they reach
 * DuecanaliBase.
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

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Duecanali
{
    public class Duecanali6404NoDante :
        DuecanaliNoDante
    {
        public override int SortingIndex => -499;

        public override string SnapshotModel => "CH4-2-4";

        /// <summary>
        /// Keyed by the singleton descriptor instance, so a lookup matches only when the caller's
        /// descriptor compares equal to it under StateDescriptor's equality. The single entry
        /// replaces the base's mains-current details for this model.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister =
        new Dictionary<StateDescriptor, IStateDetails>
        {
           { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) }
        };

        /// <summary>
        /// Boxed enum keys compare by both enum type and value, so ids from different enums with
        /// the same underlying number stay distinct. The three voltage limiter entries repeat the
        /// DIP position 0 ranges set in initChangeableRange, while PowerLimiter and CurrentLimiter
        /// appear only here.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister =
        new Dictionary<Enum, IStateDetails>
        {
            { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 60, 0.1, 1, UnitMeasure.Ampere) },
        };

        /// <summary>
        /// Passes nameSuffix 6404 on unchanged; DuecanaliNoDante turns the version into
        /// 6404-D6404_ND before handing it to DuecanaliBase together with prefix D.
        /// </summary>
        public Duecanali6404NoDante()
         : base("D", "6404-D6404", "6404")
        {
        }

        /// <summary>
        /// Every position receives the same eight keys, so code that switches positions finds each
        /// id in any of them. Only the ranges differ: TriggerOnThreshold takes a third argument of
        /// 120 at position 0, 70 at position 1 and 100 at position 2, and W drops from 3500 to
        /// 2500.
        /// </summary>
        protected override void initChangeableRange()
        {
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.TriggerOnThreshold, new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.TriggerOffThreshold, new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.UpperCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position0].Add(BaseSignalOutput.StateDetailsEnum.LowerCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position0].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 3500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position0].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));

            // Positions 1 and 2 share identical current and W values and differ only in their
            // voltage ranges, for example 70/100 here against 100/140 below.
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.TriggerOnThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.TriggerOffThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.UpperCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(BaseSignalOutput.StateDetailsEnum.LowerCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position1].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position1].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.TriggerOnThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.TriggerOffThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.UpperCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(BaseSignalOutput.StateDetailsEnum.LowerCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Position2].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Position2].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// On a hit in the local table, details comes from it and the base is never asked, so local
        /// entries shadow any base entry for the same descriptor. On a miss, the base call assigns
        /// details and supplies the result.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ? true : base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Uses the same shadowing order as the descriptor overload, applied to enum ids. For
        /// example, PowerLimiter resolves here with 4000 as its third argument without reaching the
        /// base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ? true : base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}
