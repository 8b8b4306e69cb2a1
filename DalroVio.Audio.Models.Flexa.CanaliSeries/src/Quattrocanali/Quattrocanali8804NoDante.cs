/*
 * Defines the 8804 Quattrocanali model without Dante, built on QuattrocanaliNoDante. It holds two
 * static tables, filled once by the static constructor: one keyed by enum and one keyed by
 * StateDescriptor. The two TryExtractStateDetails overloads check these tables first and then fall
 * back to the base class. Separately, initChangeableRange fills the per-dip-switch ChangeableRange
 * tables that QuattrocanaliBase creates. It runs from the base constructor, so those entries exist
 * as soon as construction finishes.
 */
using DalroVio.Exceptions;
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    public class Quattrocanali8804NoDante : QuattrocanaliNoDante
    {
        #region Static Fields

        /// <summary>
        /// Descriptor-keyed table; it holds a single entry, for
        /// MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Enum-keyed table that is independent of ChangeableRange, even though some of its keys
        /// also appear in the Dip0–Dip2 tables.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion Static Fields

        public override string SnapshotModel
        {
            get
            {
                // Evaluates to "CH4-4-6" because 8 - 2 is 6; this replaces the "CH4-4-0" produced
                // by QuattrocanaliBase.
                return string.Format("CH4-{0}-{1}", 4, 8 - 2);
            }
        }

        #region Static Constructors

        /// <summary>
        /// A static constructor runs before the first instance is created, so both tables are ready
        /// before the base constructor calls initChangeableRange or any lookup happens.
        /// </summary>
        static Quattrocanali8804NoDante()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                { StateDetailsMaxSupportedThresholdEnum.SubRelease, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Watt) },
                { StateDetailsMaxSupportedThresholdEnum.Release, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Ampere) },
                { StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt) },
                { StateDetailsMaxSupportedThresholdEnum.OutputIndex, new NumericalChangeableStateDetails(0, 0, 3000, 0.1, 1, UnitMeasure.Celsius) },
                { StateDetailsMaxSupportedThresholdEnum.MainsIndex, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)},
            };
            // Unlike the enum entries, this one passes the descriptor itself as its first
            // constructor argument.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 3, UnitMeasure.Ampere)
                }

            };
        }

        #endregion Static Constructors

        #region Constructors

        /// <summary>
        /// The version ends up as "Q" + "8804-Q8804_ND" = "Q8804-Q8804_ND", because
        /// QuattrocanaliNoDante appends "_ND". The suffix "8804" makes Name "Quattrocanali 8804
        /// DSP" and ShortName "4CH-8804DSP".
        /// </summary>
        public Quattrocanali8804NoDante() : base("Q", "8804-Q8804", "8804")
        {

        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Called from the QuattrocanaliBase constructor after it has added empty Dip0, Dip1 and
        /// Dip2 tables, so each indexer below finds its table. Dictionary.Add throws on a key that
        /// is already present, so each key may appear only once per dip position. A second call on
        /// the same instance would fail on its first line.
        /// </summary>
        protected override void initChangeableRange()
        {
            // Dip0 block: it carries the largest maxima of the three positions, for example 3000
            // for ResistiveLoadDetector_Limit against 2500 at Dip1 and Dip2.
            ChangeableRange[DipSwitch.Dip0].Add(BaseSignalOutput.StateDetailsEnum.Limiter_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 120, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip0].Add(BaseSignalOutput.StateDetailsEnum.ClippingAlarm_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 170, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip0].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip0].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 60, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip0].Add(OutputProcessingLine.StateDetailsEnum.ResistiveLoadDetector_Limit, new NumericalChangeableStateDetails(0, 0, 3000, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Dip0].Add(StateDetailsMaxSupportedThresholdEnum.SubRelease, new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip0].Add(StateDetailsMaxSupportedThresholdEnum.Release, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip0].Add(StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 170, 0.1, 1, UnitMeasure.Volt));
            // Dip1 block: the same keys as Dip0, with lower voltage maxima (70/100) and unchanged
            // current maxima (45/60).
            ChangeableRange[DipSwitch.Dip1].Add(BaseSignalOutput.StateDetailsEnum.Limiter_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 70, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip1].Add(BaseSignalOutput.StateDetailsEnum.ClippingAlarm_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip1].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip1].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 60, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip1].Add(OutputProcessingLine.StateDetailsEnum.ResistiveLoadDetector_Limit, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Dip1].Add(StateDetailsMaxSupportedThresholdEnum.SubRelease, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip1].Add(StateDetailsMaxSupportedThresholdEnum.Release, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip1].Add(StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            // Dip2 block: the same keys again, with voltage maxima between Dip0 and Dip1
            // (100/140).
            ChangeableRange[DipSwitch.Dip2].Add(BaseSignalOutput.StateDetailsEnum.Limiter_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 100, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip2].Add(BaseSignalOutput.StateDetailsEnum.ClippingAlarm_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 140, 0.01, 5, Globalization.UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip2].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_ReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 45, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip2].Add(BaseSignalOutput.StateDetailsEnum.OverCurrentProt_SubReleaseThreshold, new NumericalChangeableStateDetails(0.00, 0, 60, 0.01, 5, Globalization.UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.Dip2].Add(OutputProcessingLine.StateDetailsEnum.ResistiveLoadDetector_Limit, new NumericalChangeableStateDetails(0, 0, 2500, 1, 100, Globalization.UnitMeasure.Watt));
            ChangeableRange[DipSwitch.Dip2].Add(StateDetailsMaxSupportedThresholdEnum.SubRelease, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip2].Add(StateDetailsMaxSupportedThresholdEnum.Release, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.Dip2].Add(StateDetailsMaxSupportedThresholdEnum.Temperature, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
        }

        /// <summary>
        /// Descriptor overload: only MaxMainsCurrentStateDescriptor.Instance is answered locally,
        /// and every other descriptor goes to the base class.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            if (m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
                return true;
            return base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Enum overload: the five threshold keys in the static table take precedence over the base
        /// class, and the per-dip values in ChangeableRange are not consulted here.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details))
                return true;
            return base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion Methods
    }
}
