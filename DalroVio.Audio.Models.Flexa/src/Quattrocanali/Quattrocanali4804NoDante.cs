/*
 * Supplies the limit tables for one amplifier model that builds on QuattrocanaliNoDante. A static
 * constructor fills two shared lookup tables, one keyed by enum ID and one by state descriptor,
 * and both TryExtractStateDetails overloads read them. Each overload returns an entry from its own
 * table when there is one, and otherwise falls back to the base class. initChangeableRange fills a
 * separate set of per-DipSwitch range tables for the three switch positions Off, On and Blink.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class Quattrocanali4804NoDante : QuattrocanaliNoDante
    {
        /// <summary>
        /// Keyed by descriptor instance, so a lookup only succeeds with the same descriptor object
        /// or one that compares equal to it. It holds one entry, for
        /// MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// The limiter entries here use the same arguments as the Off entries in
        /// initChangeableRange. PowerLimiter and CurrentLimiter appear only in this table.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// A fixed value, the same for every instance of this model.
        /// </summary>
        public override int SortingIndex { get => -499; }
        /// <summary>
        /// The format places 4 and 2 into the template, giving "CH4-4-2".
        /// </summary>
        public override string SnapshotModel { get { return string.Format("CH4-{0}-{1}", 4, 2); } }

        /// <summary>
        /// Runs once, before the first use of the type, so the tables are full before any instance
        /// calls a lookup. All instances share them, and nothing in this class changes them
        /// afterward.
        /// </summary>
        static Quattrocanali4804NoDante()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },

                { StateDetailsMaxSupportedThresholdEnum.PowerLimiter, new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.CurrentLimiter, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere) }
            };

            // Unlike the enum-keyed entries, this entry also passes the descriptor itself to
            // NumericalChangeableStateDetails, ahead of the numeric arguments.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere) },  
            };
        }

        public Quattrocanali4804NoDante() : base("Q", "4804-4804", "4804") { }

        /// <summary>
        /// Compared with Off, the On position lowers only the voltage limits, from 100 to 70 and
        /// from 140 to 100. The current and watt entries keep the same arguments.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Threshold entries use arguments 0.01 and 5, while the limiter entries below use 0.1
            // and 1.
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.RmsOutputThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.ClipOutputThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Off].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            // The watt entry uses 1 and 100, where the voltage and current entries use 0.01 and 5.
            ChangeableRange[DipSwitch.Off].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));
            
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Off].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // For example, RmsOutputThreshold falls from 100 under Off to 70 here.
            ChangeableRange[DipSwitch.On].Add(BaseSignalOutput.StateDetailsEnum.RmsOutputThreshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On].Add(BaseSignalOutput.StateDetailsEnum.ClipOutputThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On].Add(BaseSignalOutput.StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.On].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.On].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.On].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.On].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));

            // Every Blink entry repeats the Off entry for the same key with the same arguments, so
            // the two positions give the same ranges.
            ChangeableRange[DipSwitch.Blink].Add(BaseSignalOutput.StateDetailsEnum.RmsOutputThreshold, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Blink].Add(BaseSignalOutput.StateDetailsEnum.ClipOutputThreshold, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Blink].Add(BaseSignalOutput.StateDetailsEnum.PeakOutputThreshold, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Blink].Add(BaseSignalOutput.StateDetailsEnum.MaxOutputCurrentThreshold, new NumericalChangeableStateDetails(0, 0, 60, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Blink].Add(OutputProcessingLine.StateDetailsEnum.W, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, UnitMeasure.Watt));

            ChangeableRange[DipSwitch.Blink].Add(StateDetailsMaxSupportedThresholdEnum.RmsLimiter, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Blink].Add(StateDetailsMaxSupportedThresholdEnum.PeakLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Blink].Add(StateDetailsMaxSupportedThresholdEnum.ClipLimiter, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// The || stops at the first match, so this model's entry takes priority over the base
        /// class. On a miss, TryGetValue sets details to null, and the base call then overwrites
        /// it.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        /// <summary>
        /// The same lookup order is used for enum IDs. RmsLimiter resolves from the static table,
        /// and any ID not found there is passed to the base implementation.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}
