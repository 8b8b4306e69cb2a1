/*
 * Keeps a diagnostics row for one amplifier way in step with the speaker it drives, and turns its
 * impedance measurements into point lists for plotting. The constructor subscribes to the way's
 * root entity, its linked speaker ways, the first linked way and that way's parent, and the shared
 * impedance comparer, then fills the name and impedance texts; DisposeManagedResources must undo
 * each of these subscriptions. A change to the measurement collection selects the newest impedance
 * measurement. Each new selection, and each new reference measure reported by the base class,
 * rebuilds a rectangle area, an upper and a lower tube around the reference curve, and the
 * selected curve split into in-tube and out-of-tube points. The base class's last-measure hook
 * drives the impedance text.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.CurvesOperations;
using DalroVio.Entities;
using DalroVio.Globalization.Extensions;
using DalroVio.Graphics;
namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart
{
    /// <summary>
    ///     Class that represents the single Way of amplifier
    /// </summary>
    public class SingleSpeakerable : DiagnosableItem<ImpedanceMeasureData>
    {
        #region Fields

        private string m_amplifierName;
        private string m_impedance;
        /// <summary>
        /// The point lists are replaced as whole new lists on every update and are never mutated in
        /// place, so each change reaches the property setters.
        /// </summary>
        private IReadOnlyList<Point> m_referenceArea;
        private IReadOnlyList<Point> m_referenceTubeLower;
        private IReadOnlyList<Point> m_referenceTubeUpper;
        private ImpedanceMeasureData m_selectedMeasurement;
        private IReadOnlyList<Point> m_selectedMeasurementInTubePoints;
        private bool m_selectedMeasurementIsOpenLoad;
        private IReadOnlyList<Point> m_selectedMeasurementOutOfTubePoints;
        private string m_speakerName;
        private bool m_supportsImpedance;
        private string m_wayName;

        #endregion

        #region Constructors

        /// <summary>
        ///     Explicit Constructor: Initializes a new instance of the SingleSpeakerable Class
        /// </summary>
        /// <param name="diagnostics">The diagnostics</param>
        /// <param name="speakerable">The entity representing a amplifier way that go in a speaker</param>
        public SingleSpeakerable(Diagnostics diagnostics, ISpeakerable speakerable)
            : base(diagnostics, $"SingleSpeakerable_{speakerable.SpeakerUniqueId}_{speakerable.GlobalIndex}")
        {
            // RootElement() is cast with as, so a root that is not an ISpeakerableEntity gives
            // null, and the constructor throws before any subscription is made.
            var speakerableEntity = speakerable.RootElement() as ISpeakerableEntity;

            if (speakerableEntity == null)
            {
                throw new System.InvalidOperationException("Speakerable root element must be an ISpeakerableEntity");
            }

            SpeakerableEntity = speakerableEntity;
            Speakerable = speakerable;

            // Every point list starts empty rather than null, so readers get a usable empty
            // sequence before the first measurement arrives.
            m_referenceArea = new List<Point>();
            m_referenceTubeUpper = new List<Point>();
            m_referenceTubeLower = new List<Point>();
            m_selectedMeasurementOutOfTubePoints = new List<Point>();
            m_selectedMeasurementInTubePoints = new List<Point>();

            // Each subscription made here has a matching removal in DisposeManagedResources; until
            // then, each event source holds a reference to this object through its handler.
            speakerableEntity.PropertyChanged += speakerableEntity_PropertyChanged;
            diagnostics.ImpedanceComparer.Compared.CollectionChanged += compared_CollectionChanged;
            speakerable.LinkedSpeakerWays.CollectionChanged += linkedSpeakerWays_CollectionChanged;
            speakerable.PropertyChanged += speakerable_PropertyChanged;

            // SupportsImpedance stays false for speakerables that don't implement
            // IProvideImpedanceDiagnosis. It must be set before updateImpedance below, which reads
            // it.
            if (speakerable is IProvideImpedanceDiagnosis impedanceDiagnosisProvider)
            {
                SupportsImpedance = impedanceDiagnosisProvider.IsImpedanceDiagnosisSupported;
            }

            // Only the first linked speaker way is tracked. Its Parent is subscribed too, so
            // SpeakerName follows renames of the speaker; linkedSpeakerWays_CollectionChanged
            // moves both subscriptions when the first way changes.
            ReferenceWay = Speakerable.LinkedSpeakerWays.FirstOrDefault();

            if (ReferenceWay != null)
            {
                ReferenceWay.PropertyChanged += referenceWay_PropertyChanged;
                ReferenceWay.Parent.PropertyChanged += referenceSpeaker_PropertyChanged;
            }

            // SelectedMeasurement is set only through this handler and through SelectMeasurement,
            // so it stays null until the collection changes or a measure is selected explicitly.
            Measurements.CollectionChanged += measurements_CollectionChanged;

            m_amplifierName = speakerableEntity.Name;

            // These fields are written directly, without change events, to give "-" as the
            // starting text; the update calls below then go through the notifying setters.
            m_speakerName = "-";
            m_wayName = "-";
            m_impedance = "-";

            updateImpedance();

            updateWayName();
            updateSpeakerName();
        }

        #endregion

        #region Absolute Properties

        /// <summary>
        ///     Gets the name of the amplifier
        /// </summary>
        public string AmplifierName
        {
            get
            {
                return m_amplifierName;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_amplifierName,
                    "AmplifierName");
            }
        }

        /// <summary>
        ///     Gets the impedance value of the last measure or a filler if not available or not supported
        /// </summary>
        public string Impedance
        {
            get
            {
                return m_impedance;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_impedance,
                    "Impedance");
            }
        }

        /// <inheritdoc />
        public override bool IsCompared => Diagnostics.ImpedanceComparer.Compared.Contains(this);

        /// <summary>
        ///     Gets a rectangle area that represent the impedance upper and lower values
        /// </summary>
        /// <example>
        ///     [1, UpperImpedance],
        ///     [30000, UpperImpedance],
        ///     [30000, LowerImpedance],
        ///     [1, LowerImpedance],
        ///     [1, UpperImpedance]
        /// </example>
        public IReadOnlyList<Point> ReferenceArea
        {
            get
            {
                return m_referenceArea;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_referenceArea,
                    "ReferenceArea");
            }
        }

        /// <summary>
        ///     Gets the reference tube lower values
        /// </summary>
        public IReadOnlyList<Point> ReferenceTubeLower
        {
            get
            {
                return m_referenceTubeLower;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_referenceTubeLower,
                    "ReferenceTubeLower");
            }
        }

        /// <summary>
        ///     Gets the reference tube upper values
        /// </summary>
        public IReadOnlyList<Point> ReferenceTubeUpper
        {
            get
            {
                return m_referenceTubeUpper;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_referenceTubeUpper,
                    "ReferenceTubeUpper");
            }
        }

        /// <summary>
        ///     Gets the way in the speaker that will be used as reference (impedance)
        /// </summary>
        public ISpeakerWay ReferenceWay { get; private set; }

        /// <summary>
        ///     Gets or sets the measurement data that is currently selected and displayed in the UI
        /// </summary>
        public ImpedanceMeasureData SelectedMeasurement
        {
            get
            {
                return m_selectedMeasurement;
            }
            private set
            {
                // The tube, the area and the split points depend on the selection's config, so
                // they are rebuilt only when the helper returns true for this assignment.
                // UpdateAutoScale runs after both point sets have been replaced.
                if (SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_selectedMeasurement,
                    "SelectedMeasurement"))
                {
                    // vertical tube per item calculations
                    updateReferencePoints();
                    updateSelectedMeasurementPoints();

                    Diagnostics.UpdateAutoScale();
                }
            }
        }

        /// <summary>
        ///     Gets the selected measure points that are in the Impedance tube
        /// </summary>
        public IReadOnlyList<Point> SelectedMeasurementInTubePoints
        {
            get
            {
                return m_selectedMeasurementInTubePoints;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_selectedMeasurementInTubePoints,
                    "SelectedMeasurementInTubePoints");
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the selected measurement is an open load (with no speaker connected)
        /// </summary>
        public bool SelectedMeasurementIsOpenLoad
        {
            get
            {
                return m_selectedMeasurementIsOpenLoad;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_selectedMeasurementIsOpenLoad,
                    "SelectedMeasurementIsOpenLoad");
            }
        }

        /// <summary>
        ///     Gets the selected measure points that are out of the Impedance tube
        /// </summary>
        public IReadOnlyList<Point> SelectedMeasurementOutOfTubePoints
        {
            get
            {
                return m_selectedMeasurementOutOfTubePoints;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_selectedMeasurementOutOfTubePoints,
                    "SelectedMeasurementOutOfTubePoints");
            }
        }

        /// <summary>
        ///     Gets the amplifier way that goes in a speaker
        /// </summary>
        public ISpeakerable Speakerable { get; }

        /// <summary>
        /// The root entity of Speakerable; it supplies AmplifierName, which is refreshed when the
        /// entity's Name changes.
        /// </summary>
        internal ISpeakerableEntity SpeakerableEntity { get; }

        /// <summary>
        /// The name of the first linked way's parent, or "-" when no way is linked.
        /// </summary>
        public string SpeakerName
        {
            get
            {
                return m_speakerName;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_speakerName,
                    "SpeakerName");
            }
        }

        /// <inheritdoc />
        public override bool SupportsComparison => true;

        /// <summary>
        ///     Gets a value indicating whether there are measurements supported for the amplifier way
        /// </summary>
        public bool SupportsImpedance
        {
            get
            {
                return m_supportsImpedance;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_supportsImpedance,
                    "SupportsImpedance");
            }
        }

        /// <summary>
        ///     Gets the name of the amplifier way
        /// </summary>
        public string WayName
        {
            get
            {
                return m_wayName;
            }
            private set
            {
                SetPropertyValueWithPropertyEvents(
                    value,
                    ref m_wayName,
                    "WayName");
            }
        }

        #endregion

        #region Event Handlers and Monitors

        private void compared_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // IsCompared is computed from the comparer's collection and has no backing field. Any
            // change to that collection therefore re-raises its notification for this item, even
            // when another item was added or removed.
            OnPropertyChanged("IsCompared");
        }

        private void linkedSpeakerWays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var prevWay = ReferenceWay;

            // Example: with linked ways [A, B], removing B leaves A first, so the method returns
            // early. Removing A makes B the reference and moves both handlers from A and its
            // parent to B and its parent.
            var curWay = Speakerable.LinkedSpeakerWays.FirstOrDefault();

            if (ReferenceEquals(prevWay, curWay))
            {
                return;
            }

            // The old handlers come off before the swap, so renaming a way that is no longer first
            // cannot overwrite WayName or SpeakerName.
            if (prevWay != null)
            {
                prevWay.PropertyChanged -= referenceWay_PropertyChanged;
                prevWay.Parent.PropertyChanged -= referenceSpeaker_PropertyChanged;
            }

            ReferenceWay = curWay;

            if (curWay != null)
            {
                curWay.PropertyChanged += referenceWay_PropertyChanged;
                curWay.Parent.PropertyChanged += referenceSpeaker_PropertyChanged;
            }

            updateWayName();
            updateSpeakerName();
        }

        private void measurements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, including a removal or a reset, selects the last impedance measure in
            // the collection, or null when none is left. This replaces any selection made through
            // SelectMeasurement.
            SelectedMeasurement = Measurements.OfType<ImpedanceMeasureData>().LastOrDefault();
        }

        private void referenceSpeaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                updateSpeakerName();
            }
        }

        private void referenceWay_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Name")
            {
                return;
            }

            updateWayName();
        }

        private void speakerable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsImpedanceDiagnosisSupported")
            {
                // The value is read again from the interface because the event args carry only the
                // property name.
                SupportsImpedance = ((IProvideImpedanceDiagnosis)Speakerable).IsImpedanceDiagnosisSupported;
            }
        }

        private void speakerableEntity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                AmplifierName = SpeakerableEntity.Name;
            }
        }

        private void updateImpedance()
        {
            // There are three outcomes: "-" when impedance diagnosis is unsupported; the open-load
            // text or the formatted value when the last measure has a number; and "N/A" when there
            // is no last measure or its impedance is NaN.
            if (!SupportsImpedance)
            {
                Impedance = "-";
                return;
            }

            if (LastMeasureData != null && !double.IsNaN(LastMeasureData.Impedance))
            {
                // Only the open-load flag from ValidateImpedance is used; the second out value is
                // discarded.
                MeasurementsHelper.ValidateImpedance(LastMeasureData.Frequencies, LastMeasureData.Magnitudes, out var isOpenLoad, out _);
                // The "0.#" format keeps at most one decimal and drops a trailing zero: 7.84 gives
                // "7.8 Ω", and 7.96 gives "8 Ω".
                Impedance = isOpenLoad ? TextKeysHealthPlus.OpenLoad.GetString() : $"{LastMeasureData.Impedance:0.#} Ω";

                return;
            }

            Impedance = "N/A";
        }

        private void updateReferencePoints()
        {
            // Without a reference measure, all three reference lists are emptied, so nothing from
            // an earlier reference stays plotted.
            if (ReferenceMeasureData == null)
            {
                ReferenceArea = new List<Point>();
                ReferenceTubeLower = new List<Point>();
                ReferenceTubeUpper = new List<Point>();

                return;
            }

            // The selected measurement's config takes precedence over the reference's own, so the
            // same reference is drawn with different bands when the selection changes.
            var config = SelectedMeasurement?.Config ?? ReferenceMeasureData.Config;

            // Example: a reference impedance of 8 with area factors 1.25 and 0.75 gives areaUpper
            // 10 and areaLower 6. The rectangle then spans 6 to 10 from x = 1 to 30000.
            var areaUpper = ReferenceMeasureData.Impedance * config.Area.UpperFactor;
            var areaLower = ReferenceMeasureData.Impedance * config.Area.LowerFactor;

            // Five points, with the first repeated at the end, close the rectangle as a polygon.
            ReferenceArea = new List<Point>
            {
                new Point(1, areaUpper),
                new Point(30000, areaUpper),
                new Point(30000, areaLower),
                new Point(1, areaLower),
                new Point(1, areaUpper)
            };

            var tubeUpper = new List<Point>();
            var tubeLower = new List<Point>();

            // Each curve gets its own handler, passed by ref so the helper can carry its state
            // from one sample to the next without the upper and lower curves sharing it.
            var prevPointTubeUpper = new GraphHelper.PreviousPointHandler();
            var prevPointTubeLower = new GraphHelper.PreviousPointHandler();

            for (int i = 0; i < ReferenceMeasureData.Frequencies.Length; ++i)
            {
                var freq = ReferenceMeasureData.Frequencies[i];

                // Zero-frequency samples add no point to either tube. Magnitudes is indexed with
                // the same i, so it must be at least as long as Frequencies.
                if (freq == 0)
                {
                    continue;
                }

                var original = ReferenceMeasureData.Magnitudes[i];

                // Example: a magnitude of 10 with tube factors 1.2 and 0.8 gives 12 on the upper
                // curve and 8 on the lower curve at that frequency.
                var newValueTubeUpper = original * config.Tube.UpperFactor;
                // Here the first bound pair is unbounded (double.MinValue to double.MaxValue) and
                // the area limits fill the second pair. The selected-measurement code passes the
                // area limits first and the tube limits second.
                GraphHelper.AddPointWithAreaWrap(freq, newValueTubeUpper, double.MinValue, double.MaxValue, areaLower, areaUpper, ref prevPointTubeUpper, ref tubeUpper);

                var newValueTubeLower = original * config.Tube.LowerFactor;
                GraphHelper.AddPointWithAreaWrap(freq, newValueTubeLower, double.MinValue, double.MaxValue, areaLower, areaUpper, ref prevPointTubeLower, ref tubeLower);
            }

            ReferenceTubeLower = tubeLower;
            ReferenceTubeUpper = tubeUpper;
        }

        private void updateSelectedMeasurementPoints()
        {
            var sMeasure = SelectedMeasurement;
            var refMeasure = ReferenceMeasureData;

            // A missing or empty selection or reference empties both split lists and leaves
            // SelectedMeasurementIsOpenLoad as it was.
            if (sMeasure == null || sMeasure.Frequencies.Length == 0
                || refMeasure == null || refMeasure.Frequencies.Length == 0)
            {
                SelectedMeasurementOutOfTubePoints = new List<Point>();
                SelectedMeasurementInTubePoints = new List<Point>();

                return;
            }

            // The selected measure is non-null at this point, so its own config sets both the area
            // and the tube factors, with no fallback to the reference config.
            var config = sMeasure.Config;

            var selectedTubePointsIn = new List<Point>();
            var selectedTubePointsOut = new List<Point>();

            var areaUpper = refMeasure.Impedance * config.Area.UpperFactor;
            var areaLower = refMeasure.Impedance * config.Area.LowerFactor;

            // The reference curve is built from every sample, zero frequencies included, pairing
            // Frequencies[i] with Magnitudes[i].
            List<Point> refMeasurementPoints = refMeasure.Frequencies.Select((x, i) => new Point(x, refMeasure.Magnitudes[i])).ToList();

            var inPrevPoint = new GraphHelper.PreviousPointHandler();
            var outPrevPoint = new GraphHelper.PreviousPointHandler();

            // stopIndex is carried across iterations through the ref argument and is also passed
            // as the following argument, so each lookup receives the index left by the previous
            // one.
            int stopIndex = 0;

            // This is a three-state vote: null until some sample gives a verdict, true while every
            // verdict is true, and false for good once any verdict is false. Verdicts [none, true,
            // true] give true, [true, false, true] give false, and no verdicts at all give false
            // after the loop.
            bool? isOpenLoad = null;

            for (int i = 0; i < sMeasure.Frequencies.Length; ++i)
            {
                var freq = sMeasure.Frequencies[i];

                if (freq == 0)
                {
                    continue;
                }

                var original = sMeasure.Magnitudes[i];

                if (MeasurementsHelper.CanBeOpenLoadImpedanceValue(freq, original) is bool result)
                {
                    if (result)
                    {
                        // The ?? true keeps an earlier false from being overwritten.
                        isOpenLoad = isOpenLoad ?? true;
                    }
                    else
                    {
                        isOpenLoad = false;
                    }
                }

                // The reference magnitude is looked up at the selected measure's own frequency, so
                // the two curves need not share sample points.
                var tmpRefAtFreq = CurvesMath.GetPointOnCurve(freq, refMeasurementPoints, ref stopIndex, stopIndex, false).Y;

                var newValueUp = tmpRefAtFreq * config.Tube.UpperFactor;
                var newValueLow = tmpRefAtFreq * config.Tube.LowerFactor;

                // Both calls get the same sample and the same limits. The trailing true on the
                // second call is the only difference and is what separates the out-of-tube list
                // from the in-tube list.
                GraphHelper.AddPointWithAreaWrap(freq, original, areaLower, areaUpper, newValueLow, newValueUp, ref inPrevPoint, ref selectedTubePointsIn);
                GraphHelper.AddPointWithAreaWrap(freq, original, areaLower, areaUpper, newValueLow, newValueUp, ref outPrevPoint, ref selectedTubePointsOut, true);
            }

            SelectedMeasurementIsOpenLoad = isOpenLoad ?? false;
            SelectedMeasurementInTubePoints = selectedTubePointsIn;
            SelectedMeasurementOutOfTubePoints = selectedTubePointsOut;
        }

        private void updateSpeakerName()
        {
            // Parent is dereferenced without a null check, so a linked way must have a parent.
            SpeakerName = ReferenceWay?.Parent.Name ?? "-";
        }

        private void updateWayName()
        {
            WayName = ReferenceWay?.Name ?? "-";
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            // This must mirror the constructor and the latest reference-way swap. The current
            // ReferenceWay is read once, so its way handler and its parent handler come off
            // together.
            SpeakerableEntity.PropertyChanged -= speakerableEntity_PropertyChanged;

            Diagnostics.ImpedanceComparer.Compared.CollectionChanged -= compared_CollectionChanged;

            Speakerable.PropertyChanged -= speakerable_PropertyChanged;
            Speakerable.LinkedSpeakerWays.CollectionChanged -= linkedSpeakerWays_CollectionChanged;

            var refWay = ReferenceWay;

            if (refWay != null)
            {
                refWay.PropertyChanged -= referenceWay_PropertyChanged;
                refWay.Parent.PropertyChanged -= referenceSpeaker_PropertyChanged;
            }

            Measurements.CollectionChanged -= measurements_CollectionChanged;

            base.DisposeManagedResources();
        }

        /// <inheritdoc />
        protected override void OnLastMeasureChanged()
        {
            // The Impedance text is refreshed before the base hook runs.
            updateImpedance();

            base.OnLastMeasureChanged();
        }

        /// <inheritdoc />
        protected override void OnReferenceMeasureChanged()
        {
            // A new reference changes the area, the tube and where the selected curve sits
            // relative to the tube, so both builders run again with the current selection.
            updateReferencePoints();
            updateSelectedMeasurementPoints();

            base.OnReferenceMeasureChanged();
        }

        #endregion

        #region Other Methods

        /// <inheritdoc />
        public override void AddItemForComparison()
        {
            // After adding, the comparer becomes Diagnostics.SelectedDetails;
            // RemoveItemForComparison leaves SelectedDetails as it is.
            Diagnostics.ImpedanceComparer.AddToComparison(this);
            Diagnostics.SelectedDetails = Diagnostics.ImpedanceComparer;
        }

        /// <inheritdoc />
        public override bool MatchText(string searchFilterText)
        {
            // Empty or whitespace filters match everything. Otherwise a case-insensitive ordinal
            // substring test runs on WayName and SpeakerName, not AmplifierName, so "woof" matches
            // a way named "Woofer".
            if (string.IsNullOrWhiteSpace(searchFilterText))
            {
                return true;
            }

            return WayName.Contains(searchFilterText, System.StringComparison.OrdinalIgnoreCase)
                   || SpeakerName.Contains(searchFilterText, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override void RemoveItemForComparison()
        {
            Diagnostics.ImpedanceComparer.RemoveFromComparison(this);
        }

        /// <summary>
        ///     Selects the specified impedance measurement
        /// </summary>
        /// <param name="measure">The impedance measurement</param>
        public void SelectMeasurement(ImpedanceMeasureData measure)
        {
            // Null clears the selection; if something was selected, the setter then empties both
            // split lists.
            if (measure == null)
            {
                SelectedMeasurement = null;
                return;
            }

            // A measure that is not in Measurements is ignored without error, so only measures
            // held by this item can drive the plots.
            if (!Measurements.Contains(measure))
            {
                return;
            }

            SelectedMeasurement = measure;
        }

        #endregion
    }
}
