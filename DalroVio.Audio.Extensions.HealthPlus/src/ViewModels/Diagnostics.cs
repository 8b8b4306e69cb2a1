/*
 * Drives a diagnostics view that keeps a list of diagnosable speakers and speaker-mate lines in
 * step with the audio system, filters and counts their items, runs impedance and speaker-mate
 * measurements, and persists results through GetStatus and SetStatus. Audio-system and speaker
 * events all lead to updateSpeakerListAsync, which rebuilds m_speakers on a background task and
 * then refreshes the filter, the counters and the selection. Items keep their measurements and
 * colors in m_measures and m_assignedColors through the Store and Get methods, so that data
 * outlives item objects that are disposed and recreated. The impedance graph's left bounds follow
 * the selected details while ImpedanceGraphAutoscale is on, and any manual change to them switches
 * it off.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brush = System.Windows.Media.Brush;
using Caliburn.Micro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Audio.Extensions.HealthPlus.Resources;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Entities;
using DalroVio.Audio.Common.Localization;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Media;
using DalroVio.Images;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Versioning;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels {
    [Export]
    public class Diagnostics : HealthPlusModel {
        /// <summary>
        /// Colors per item id, written by StoreAssignedColor and SetStatus; an audio-system reset
        /// leaves this map untouched.
        /// </summary>
        private readonly ThreadSafeDictionary<string, Color> m_assignedColors;
        private readonly IAudioPluginHost m_audioPluginHost;
        /// <summary>
        /// Measurement history per item id; the authoritative copy that items reload from and that
        /// GetStatus serializes.
        /// </summary>
        private readonly ThreadSafeDictionary<string, IReadOnlyList<DiagnosticsMeasureData>> m_measures;
        /// <summary>
        /// Master list of top-level containers (SingleSpeaker and SpeakerMateLine), rebuilt by
        /// updateSpeakerList under its lock; exposed read-only through Speakers.
        /// </summary>
        private readonly ThreadSafeObservableCollection<DiagnosableItemContainer> m_speakers;
        private int m_failCount;
        private bool m_impedanceGraphAutoscale;
        private int m_invalidCount;
        /// <summary>
        /// Set only while UpdateAutoScale writes the left bounds, so leftBounds_PropertyChanged can
        /// tell its own changes from a user's and does not switch autoscale off.
        /// </summary>
        private bool m_isAutoscaling;
        private bool m_isSearchShown;
        /// <summary>
        /// Replaced at the start of each measurement run and cancelled by StopMeasure or by the
        /// next StartMeasure; measurement code polls its token between and during items.
        /// </summary>
        private CancellationTokenSource? m_measureCancellationTokenSource;
        private int m_measuringCount;
        private DiagnosticsViewMode m_mode;
        private int m_notMeasuredCount;
        private int m_passCount;
        private string m_searchFilterText;
        private int m_searchResultsCount;
        private int m_selectedCount;
        private int m_warningCount;

        /// <summary>
        /// Starts as DiagnosisConfiguration.Default; its Impedance and SpeakerMate sections are
        /// passed to the measurement helpers in StartMeasure.
        /// </summary>
        internal DiagnosisConfiguration Configuration {
            get;
            set;
        }

        /// <summary>
        /// Gets the amount of failed items.
        /// </summary>
        public int FailCount {
            get => m_failCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_failCount);
        }

        public override Brush Image => ImagesLibrary.Stethoscope;

        public ImpedanceComparerController ImpedanceComparer { get; }

        /// <summary>
        /// Gets whether impedance graph scale should be automatically scaled. Useful when new data is available.
        /// </summary>
        public bool ImpedanceGraphAutoscale {
            get => m_impedanceGraphAutoscale;
            set {
                // Only a real change re-runs the autoscale, so turning autoscale on again
                // immediately fits the bounds to the current selection.
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_impedanceGraphAutoscale)) {
                    UpdateAutoScale();
                }
            }
        }

        /// <summary>
        /// Gets the impedance graph bounds.
        /// </summary>
        public GraphBounds ImpedanceGraphBounds { get; }

        public int InvalidCount {
            get => m_invalidCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_invalidCount);
        }

        /// <summary>
        /// Gets or sets a value indicating whether is search shown.
        /// </summary>
        public bool IsSearchShown {
            get => m_isSearchShown;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_isSearchShown);
        }

        public int MeasuringCount {
            get => m_measuringCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_measuringCount);
        }

        public DiagnosticsViewMode Mode {
            get => m_mode;
            // Changing mode clears the selected details and re-filters, because Compare mode
            // treats speaker-mate items differently in UpdateFilterAsync.
            private set {
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_mode)) {
                    SelectedDetails = null;
                    UpdateFilterAsync();
                }
            }
        }

        /// <summary>
        /// Gets the amount of not measured items.
        /// </summary>
        public int NotMeasuredCount {
            get => m_notMeasuredCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_notMeasuredCount);
        }

        /// <summary>
        /// Gets the amount of passed items.
        /// </summary>
        public int PassCount {
            get => m_passCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_passCount);
        }

        public BindableCollection<DiagnosticsMeasureResult> SearchFilterResults { get; }

        /// <summary>
        /// Gets or sets the search filter text.
        /// </summary>
        public string SearchFilterText {
            get => m_searchFilterText;
            set {
                // Every actual text change starts a background re-filter; setting the same text
                // again does nothing.
                if (this.SetPropertyValueWithPropertyEvents(value, ref m_searchFilterText)) {
                    UpdateFilterAsync();
                }
            }
        }

        /// <summary>
        /// Gets the amount of search results.
        /// </summary>
        public int SearchResultsCount {
            get => m_searchResultsCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_searchResultsCount);
        }

        public override Brush SelectedBackground => Resources.Resources.DiagnosisBg;

        /// <summary>
        /// Gets the amount of selected items.
        /// </summary>
        public int SelectedCount {
            get => m_selectedCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_selectedCount);
        }

        public IReadOnlyBindableCollection<DiagnosableItemContainer> Speakers { get; }

        public override string Subtitle => TextKeysHealthPlus.DiagnosisDescription.GetString();

        public override string Title => TextKeysHealthPlus.Diagnosis.GetString();

        /// <summary>
        /// Gets the amount of items with warnings.
        /// </summary>
        public int WarningCount {
            get => m_warningCount;
            private set => this.SetPropertyValueWithPropertyEvents(value, ref m_warningCount);
        }

        [ImportingConstructor]
        public Diagnostics(IAudioPluginHost audioPluginHost) {
            m_audioPluginHost = audioPluginHost;
            var audioSystem = m_audioPluginHost.AudioSystem;

            m_measures = new ThreadSafeDictionary<string, IReadOnlyList<DiagnosticsMeasureData>>();
            m_assignedColors = new ThreadSafeDictionary<string, Color>();
            m_speakers = new ThreadSafeObservableCollection<DiagnosableItemContainer>();
            // Bindings get a read-only view, so only this class adds or removes containers.
            Speakers = m_speakers.AsReadOnlyBindable();

            Configuration = DiagnosisConfiguration.Default;
            
            SearchFilterResults = new BindableCollection<DiagnosticsMeasureResult>();
            // Adding or removing a result filter re-runs UpdateFilterAsync through this handler,
            // which is why ResultFilterAdd and ResultFilterRemove need no explicit refresh.
            SearchFilterResults.CollectionChanged += searchFilterResults_CollectionChanged;

            ImpedanceGraphBounds = new GraphBounds();
            // Both the main bounds and the left bounds get fixed starting values before anything
            // listens to them.
            ImpedanceGraphBounds.UpdateBounds(20, 20000, 10, 25000, 0.1, true);
            ImpedanceGraphBounds.LeftBounds.UpdateBounds(0, 24, 0, 1000000, 0.1, false);
            // Autoscale is switched on before leftBounds_PropertyChanged is subscribed, so the
            // setup writes above cannot turn it off again.
            ImpedanceGraphAutoscale = true;

            ImpedanceComparer = new ImpedanceComparerController(this);
            // Adding or removing compared items re-fits the graph while a comparer is the selected
            // details.
            ImpedanceComparer.Compared.CollectionChanged += compared_CollectionChanged;

            audioSystem.EntityAdded += audioSystem_EntityAdded;
            audioSystem.EntityRemoved += audioSystem_EntityRemoved;
            audioSystem.Resetted += audioSystem_Reset;
            // Subscribed last, after the initial bounds are set, so only later Min or Max changes
            // count as manual edits.
            ImpedanceGraphBounds.LeftBounds.PropertyChanged += leftBounds_PropertyChanged;

            // Builds the initial container list from entities that already exist, since
            // EntityAdded fires only for later ones.
            updateSpeakerListAsync();
        }

        private void compared_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
            UpdateAutoScale();
        }

        private void audioSystem_EntityAdded(object? sender, EntityAddedEventArgs e) {
            // Speakers get property and mate-collection handlers so that assignment, diagnostic
            // support or mate changes rebuild the list; other entity types are ignored.
            if (e.Entity is ISpeaker speaker) {
                speaker.PropertyChanged += speaker_PropertyChanged;
                speaker.SpeakerMates.CollectionChanged += speakerMates_CollectionChanged;
                updateSpeakerListAsync();

            }
        }

        private void audioSystem_EntityRemoved(object? sender, EntityRemovedEventArgs e) {
            if (e.Entity is ISpeaker speaker) {
                // Handlers are detached before the rebuild so a removed speaker no longer triggers
                // updates.
                speaker.PropertyChanged -= speaker_PropertyChanged;
                speaker.SpeakerMates.CollectionChanged -= speakerMates_CollectionChanged;
                updateSpeakerListAsync();
            }
        }

        private void audioSystem_Reset(object? sender, AudioSystemResettedEventArgs e) {
            // Only stored measurements are dropped; items keep what they already loaded until they
            // reload from the store.
            m_measures.Clear();
        }

        private void leftBounds_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
            var propertyName = e.PropertyName;

            // Only Min and Max changes count; other property changes on the left bounds leave
            // autoscale as it is.
            if (propertyName is "Min" or "Max") {
                if (m_isAutoscaling) {
                    return;
                }

                // A Min or Max change that did not come from UpdateAutoScale is treated as a
                // manual zoom and turns autoscale off.
                ImpedanceGraphAutoscale = false;
            }
        }

        private void searchFilterResults_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
            UpdateFilterAsync();
        }

        private void speaker_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
            var propertyName = e.PropertyName;
            // These two properties decide whether a speaker appears in updateSpeakerList, so only
            // they trigger a rebuild.
            if (propertyName is "IsAssigned" or "SupportsImpedanceDiagnostics") {
                updateSpeakerListAsync();
            }
        }

        private void speakerMates_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
            updateSpeakerListAsync();
        }

        /// <summary>
        /// Produces the diagnosis configuration, overlaying a local JSON file on the defaults in
        /// development and debug builds and using the defaults otherwise.
        /// </summary>
        private static DiagnosisConfiguration loadConfig() {
            DiagnosisConfiguration? config = null;

            // For now, we do not want to load custom config if not in develompent.
            if (VersionHandler.IsAny(VersionType.Development, VersionType.Debug)) {
                if (File.Exists("health_diagnosis_conf.json")) {
                    var json = File.ReadAllText("health_diagnosis_conf.json");
                    // The defaults are turned into a JObject first, so the file only needs the
                    // keys it wants to override; Merge copies the loaded values over them and
                    // keeps every other default.
                    var jedDef = JObject.FromObject(DiagnosisConfiguration.Default);
                    var jedLoad = JObject.Parse(json);

                    jedDef.Merge(jedLoad);

                    config = jedDef.ToObject<DiagnosisConfiguration>();
                }
            }

            // Falls back to the defaults when the build type does not match, the file is missing,
            // or deserialization yields null.
            return config ?? DiagnosisConfiguration.Default;
        }

        /// <summary>
        /// Reconciles m_speakers with the audio system: keeps or creates one container per
        /// qualifying speaker or speaker-mate group and disposes the rest, reusing existing
        /// containers so their state survives.
        /// </summary>
        private void updateSpeakerList() {
            // The entity snapshot is taken before the lock, so the rebuild works on a fixed list
            // even if entities change meanwhile.
            var usedSpeakers = m_audioPluginHost.AudioSystem.Entities.OfType<ISpeaker>().ToList();

            // The upgradeable read lock is held for the whole reconciliation, so lookups,
            // additions and removals on m_speakers form one consistent pass.
            using (var readLockToken = m_speakers.Lock.CreateUpgradeableReadToken()) {
                readLockToken.Acquire();

                // Collects every container that is still valid in this pass; anything missing from
                // it at the end is removed.
                var checkedThings = new List<DiagnosableItemContainer>();

                var waysToBeSorted = new List<ISpeakerWay>();

                // Only assigned speakers that support impedance diagnostics appear; the others are
                // dropped by the sweep at the end.
                foreach (var speaker in usedSpeakers.Where(speaker => speaker.IsAssigned && speaker.SupportsImpedanceDiagnostics)) {
                    if (speaker.SpeakerMates.Count == 0) {
                        // An existing SingleSpeaker is matched by speaker Id, so rebuilding does
                        // not lose its selection or loaded data.
                        var singleSpeaker = m_speakers.OfType<SingleSpeaker>().FirstOrDefault(x => x.Speaker.Id == speaker.Id);

                        if (singleSpeaker == null) {
                            singleSpeaker = new SingleSpeaker(this, speaker);
                            m_speakers.Add(singleSpeaker);
                        }

                        checkedThings.Add(singleSpeaker);
                    } else {
                        // Speakers that have mates are not listed alone; their ways are gathered
                        // and grouped into lines below.
                        waysToBeSorted.AddRange(speaker.Ways);
                    }
                }

                // Ways are grouped by Member, one line per member. Example: speakers A and B each
                // have ways for members M1 and M2, which gives two lines, M1 and M2, each with
                // mates A and B.
                var sameMateWays = waysToBeSorted.GroupBy(x => x.Member);

                foreach (var sameWay in sameMateWays) {
                    // The parents of the ways in a group are the speakers on that line; Distinct
                    // keeps a speaker from appearing twice when it has several ways with the same
                    // member.
                    var mates = sameWay.Select(x => x.Parent).Distinct();
                    // An existing line is found by comparing its key with the group key and is
                    // then synced rather than replaced.
                    var line = m_speakers.OfType<SpeakerMateLine>().FirstOrDefault(x => x.Speakerable.Speakerable == sameWay.Key);

                    if (line == null) {
                        line = new SpeakerMateLine(this, sameWay.Key, mates);
                        m_speakers.Add(line);
                    } else {
                        line.SyncToMates(mates);
                    }

                    checkedThings.Add(line);
                }

                // The ToList copy is needed because removing from m_speakers while enumerating it
                // would break the enumeration; stale containers are disposed before removal.
                foreach (var unchecked_ in m_speakers.Where(x => !checkedThings.Contains(x)).ToList()) {
                    unchecked_.Dispose();
                    m_speakers.Remove(unchecked_);
                }
            }

            // Filter and counters are refreshed after the lock is released, since both enumerate
            // m_speakers themselves.
            UpdateFilterAsync();
            UpdateCounters();

            // Selected details that are no longer among any container's items are cleared, so the
            // detail view never shows a removed item.
            if (m_speakers.SelectMany(x => x.GetDiagnosableItems()).All(item => item != SelectedDetails)) {
                SelectedDetails = null;
            }
        }

        private void updateSpeakerListAsync() {
            // Runs the rebuild off the calling thread, so event handlers and the constructor
            // return at once.
            Task.Factory.StartNewRecursive(updateSpeakerList);
        }

        /// <summary>
        /// Gets the stored assigned color.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        internal Color? GetStoredAssignedColor(string itemId) {
            // Returns null when no color was stored for the id.
            return m_assignedColors.TryGetValue(itemId, out var value) ? value : null;
        }

        /// <summary>
        /// Gets the stored measurements.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        internal IReadOnlyList<DiagnosticsMeasureData> GetStoredMeasurements(string itemId) {
            // Never returns null: an id without stored data gets a fresh empty list.
            return m_measures.GetValueOrDefault(itemId) ?? new List<DiagnosticsMeasureData>();
        }

        /// <summary>
        /// Stores the assigned color.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="color">The color.</param>
        internal void StoreAssignedColor(string itemId, Color color) {
            m_assignedColors[itemId] = color;
        }

        /// <summary>
        /// Stores the measurements.
        /// </summary>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="measurements">The measurements.</param>
        internal void StoreMeasurements(string itemId, IList<DiagnosticsMeasureData> measurements) {
            // ToList stores a copy, so later changes to the caller's list do not alter the stored
            // history.
            m_measures[itemId] = measurements.ToList();
        }

        /// <inheritdoc />
        protected override void OnDeactivate(bool close) {
            // Leaving the view drops the selected details, so coming back starts without an open
            // detail panel.
            SelectedDetails = null;

            base.OnDeactivate(close);
        }

        protected override void OnSelectedDetailsChanged() {
            // The graph is re-fitted before the base class is notified, so the new details come
            // with matching bounds.
            UpdateAutoScale();

            base.OnSelectedDetailsChanged();
        }

        /// <summary>
        /// Updates the items filtered.
        /// </summary>
        protected void UpdateFilterAsync() {
            Task.Factory.StartNewRecursive(() => {
                foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                    // In Compare mode speaker-mate items are always filtered out, whatever the
                    // search, because comparison only covers items that support it.
                    if (Mode == DiagnosticsViewMode.Compare && item is SingleSpeakerMate) {
                        item.IsFiltered = false;
                        continue;
                    }

                    // Items never measured count as Ready, so a Ready result filter also finds
                    // them.
                    var result = item.LastMeasureData?.Result ?? DiagnosticsMeasureResult.Ready;

                    // An empty result list matches every result. Example: with filters {Fail}, an
                    // item whose last result is Pass gets IsFiltered false even if its text
                    // matches.
                    var passesBySearchResults = SearchFilterResults.Count == 0 || SearchFilterResults.Contains(result);
                    var matchesText = item.MatchText(SearchFilterText);

                    item.IsFiltered = passesBySearchResults && matchesText;
                }
            });
        }

        /// <summary>
        /// Clears the comparison.
        /// </summary>
        public void ClearComparison() {
            // Comparison edits are ignored outside Compare mode.
            if (Mode != DiagnosticsViewMode.Compare) {
                return;
            }

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                if (item.SupportsComparison) {
                    item.RemoveItemForComparison();
                }
            }
        }

        /// <summary>
        /// Clears the data for selected items.
        /// </summary>
        public void ClearData() {
            // Clear data by selection and not by visible (filtered).
            var itemsToClear = m_speakers.SelectMany(x => x.GetDiagnosableItems()).Where(x => x.IsSelected).ToList();

            if (itemsToClear.Count == 0) {
                return;
            }

            var vm = new ClearDataDialog(itemsToClear);

            // The window manager shows the dialog with this view model as its owner.
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, vm);
        }

        /// <summary>
        /// Compares all items.
        /// </summary>
        public void CompareAll() {
            if (Mode != DiagnosticsViewMode.Compare) {
                return;
            }

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                if (item.SupportsComparison) {
                    // Items without measurements are skipped because there is nothing to plot;
                    // items already compared are not removed here.
                    if (item.Measurements.Count > 0) {
                        item.AddItemForComparison();
                    }
                }
            }
        }

        /// <summary>
        /// Compares filtered items.
        /// </summary>
        public void CompareFiltered() {
            if (Mode != DiagnosticsViewMode.Compare) {
                return;
            }

            // Unlike CompareAll this also removes items: the compared set ends up equal to the
            // filtered items that have measurements.
            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                if (item.SupportsComparison) {
                    if (item.IsFiltered && item.Measurements.Count > 0) {
                        item.AddItemForComparison();
                    } else {
                        item.RemoveItemForComparison();
                    }
                }
            }
        }

        /// <summary>
        /// Deselects all items.
        /// </summary>
        public void DeselectAll() {
            // Selection cannot change while a measurement is running, and only in ViewData mode.
            if (MeasuringCount > 0) {
                return;
            }

            if (Mode != DiagnosticsViewMode.ViewData) {
                return;
            }

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                item.IsSelected = false;
            }
        }

        /// <inheritdoc />
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None) {
            // Base status first, then this view's data is added to its registry under the keys
            // SetStatus reads back.
            var status = base.GetStatus(operation);

            // Save data

            var measuresView = new Dictionary<string, object>();

            // Each item id maps to a list of measurement statuses, each tagged with a Type that
            // SetStatus uses to pick the right FromStatus.
            foreach (var (id, measures) in m_measures) {
                var data = measures.Select(x => {
                    var measureStatus = x.GetStatus();
                    var registry = measureStatus.Registry;

                    switch (x) {
                        case ImpedanceMeasureData: registry["Type"] = "ImpedanceMeasureData"; break;
                        case SpeakerMateMeasureData: registry["Type"] = "SpeakerMateMeasureData"; break;
                        // An unrecognised measurement type aborts the whole save with an exception
                        // rather than writing data that could not be loaded again.
                        default: throw new InvalidOperationException($"Unknown measure data {x.GetType()}");
                    }

                    return measureStatus;
                }).ToList();

                measuresView.Add(id, data);
            }

            status.Registry.Add("Measures", measuresView);

            // Colors are saved as their string form and parsed back with a ColorConverter in
            // SetStatus.
            var colorView = m_assignedColors.ToDictionary(x => x.Key, x => x.Value.ToString());
            status.Registry["AssignedColors"] = colorView;

            // Keys are built with nameof, for example ImpedanceGraphBounds.LeftBounds.Min;
            // SetStatus builds exactly the same strings.
            status.Registry[$"{nameof(ImpedanceGraphBounds)}.{nameof(ImpedanceGraphBounds.LeftBounds)}.Min"] = ImpedanceGraphBounds.LeftBounds.Min;
            status.Registry[$"{nameof(ImpedanceGraphBounds)}.{nameof(ImpedanceGraphBounds.LeftBounds)}.Max"] = ImpedanceGraphBounds.LeftBounds.Max;

            status.Registry[$"{nameof(ImpedanceGraphBounds)}.Min"] = ImpedanceGraphBounds.Min;
            status.Registry[$"{nameof(ImpedanceGraphBounds)}.Max"] = ImpedanceGraphBounds.Max;

            status.Registry[nameof(ImpedanceGraphAutoscale)] = ImpedanceGraphAutoscale;

            return status;
        }

        /// <summary>
        /// Adds the result filter.
        /// </summary>
        /// <param name="result">The result.</param>
        public void ResultFilterAdd(DiagnosticsMeasureResult result) {
            // AddIfNotExist keeps each result at most once; the collection change re-runs the
            // filter, and the search panel is shown so the active filter is visible.
            SearchFilterResults.AddIfNotExist(result);

            IsSearchShown = true;
        }

        /// <summary>
        /// Removes the filter.
        /// </summary>
        /// <param name="result">The result.</param>
        public void ResultFilterRemove(DiagnosticsMeasureResult result) {
            // Removing also re-filters through the collection-changed handler; the search panel
            // stays as it is.
            SearchFilterResults.Remove(result);
        }

        /// <summary>
        /// Selects all items.
        /// </summary>
        public void SelectAll() {
            if (MeasuringCount > 0) {
                return;
            }

            if (Mode != DiagnosticsViewMode.ViewData) {
                return;
            }

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// Selects the entire line.
        /// </summary>
        public void SelectEntireLine() {
            // Only speaker-mate lines are extended: if any item of a line is selected, all its
            // items become selected; standalone speakers keep their selection.
            if (MeasuringCount > 0) {
                return;
            }

            if (Mode != DiagnosticsViewMode.ViewData) {
                return;
            }

            foreach (var line in m_speakers.OfType<SpeakerMateLine>()) {
                if (line.GetDiagnosableItems().Any(x => x.IsSelected)) {
                    foreach (var item in line.GetDiagnosableItems()) {
                        item.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SelectMode(DiagnosticsViewMode mode) {
            // Goes through the private Mode setter, so selected details are cleared and the filter
            // re-runs when the mode really changes.
            Mode = mode;
        }

        /// <inheritdoc />
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None) {
            // Both stores are emptied first, so ids missing from the status do not keep data from
            // a previous state.
            m_measures.Clear();
            m_assignedColors.Clear();

            // Load data

            status.RestoreProperty<Dictionary<string, object>>("Measures", (dict) => {
                foreach (var (id, data) in dict) {
                    // Entries whose value is not a list of statuses are skipped and leave no store
                    // entry for that id.
                    if (data is IList<BaseStatus> measurementStatuses) {
                        var measures = new List<DiagnosticsMeasureData>();

                        foreach (var measurement in measurementStatuses) {
                            // ItemId is added to each measurement registry from the dictionary key
                            // when it is not already present, before FromStatus reads it.
                            measurement.Registry.TryAdd("ItemId", id);

                            switch (measurement.Registry["Type"] as string) {
                                case "ImpedanceMeasureData": measures.Add(ImpedanceMeasureData.FromStatus(measurement)); break;
                                case "SpeakerMateMeasureData": measures.Add(SpeakerMateMeasureData.FromStatus(measurement)); break;
                                // Measurements with an unknown or missing Type are skipped, while
                                // the rest for that id still load.
                                default: continue;
                            }
                        }

                        m_measures[id] = measures;
                    }
                }
            });

            status.RestoreProperty<Dictionary<string, string>>("AssignedColors", (colors) => {
                foreach (var (id, colorString) in colors) {
                    // Strings that do not convert to a Color are dropped, leaving that item
                    // without a stored color.
                    var result = new ColorConverter().ConvertFromString(colorString);

                    if (result is Color color) {
                        m_assignedColors[id] = color;
                    }
                }
            });

            // This needs to be run before setting the autoscale.

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                // Items pull their data from the freshly filled stores; the autoscale set below
                // reads these measurements to fit the graph.
                item.LoadMeasurementsFromStore();
                item.LoadAssignedColorFromStore();
            }

            // Left bounds are restored only when both Min and Max are present. This write can turn
            // autoscale off through leftBounds_PropertyChanged, which is why autoscale is set
            // afterwards.
            if (status.Registry.TryGetValue($"{nameof(ImpedanceGraphBounds)}.{nameof(ImpedanceGraphBounds.LeftBounds)}.Min", out double leftMin) && status.Registry.TryGetValue($"{nameof(ImpedanceGraphBounds)}.{nameof(ImpedanceGraphBounds.LeftBounds)}.Max", out double leftMax)) {
                ImpedanceGraphBounds.LeftBounds.UpdateBounds(leftMin, leftMax, false);
            }

            if (status.Registry.TryGetValue($"{nameof(ImpedanceGraphBounds)}.Min", out double min) && status.Registry.TryGetValue($"{nameof(ImpedanceGraphBounds)}.Max", out double max)) {
                ImpedanceGraphBounds.UpdateBounds(min, max, false);
            }

            // A missing or false entry leaves autoscale off; setting it to true re-fits the left
            // bounds from the loaded data.
            ImpedanceGraphAutoscale = status.Registry.TryGetValue(nameof(ImpedanceGraphAutoscale), out bool autoscale) && autoscale;

            // Base status is applied last, after this view's stores and bounds are in place.
            base.SetStatus(status, operation);
        }

        /// <summary>
        /// Starts the measure.
        /// </summary>
        public void StartMeasure() {
            // A new run is refused while any item is still measuring.
            if (MeasuringCount > 0) {
                return;
            }

            var measurableItems = new List<DiagnosableItem>();

            var hasSMMeasurableItem = false;

            foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                // Every item's session result is reset to Ready, so results from the previous run
                // are cleared even for items not measured now.
                item.MeasurementSessionResult = DiagnosticsMeasureResult.Ready;

                // Items already measuring or busy are left out even when selected.
                if (item.IsSelected && !item.IsMeasuring && !item.IsBusy) {
                    measurableItems.Add(item);
                }

                // This flag is set when any listed item is a SingleSpeakerMate, whether or not it
                // was selected; it is passed to the dialog.
                if (item is SingleSpeakerMate) {
                    hasSMMeasurableItem = true;
                }
            }

            if (measurableItems.Count == 0) {
                return;
            }

            var confVm = new MeasureConfirmationDialog(measurableItems, hasSMMeasurableItem);

            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this, confVm);

            // Confirmed is read right after ShowViewFromViewModel returns; a declined dialog
            // leaves selection and state unchanged apart from the reset session results.
            if (!confVm.Confirmed) {
                return;
            }

            // Any previous run still polling its token is cancelled before the new one starts.
            m_measureCancellationTokenSource?.Cancel();

            // Groups are keyed by SingleSpeakerable: a speaker is keyed by itself and a speaker
            // mate by its line's Speakerable, so all work for one key runs in sequence.
            var measureGroups = new Dictionary<SingleSpeakerable, List<DiagnosableItem>>();
            var willMeasureSpeakerMates = false;

            foreach (var item in measurableItems) {
                if (item is SingleSpeakerable speakerable) {
                    // Impedance items join only when the dialog asked for impedance and the item
                    // supports it; the others are dropped from this run.
                    if (confVm.MeasureImpedance && speakerable.SupportsImpedance) {
                        if (!measureGroups.TryGetValue(speakerable, out var measureGroup)) {
                            measureGroup = new List<DiagnosableItem>();
                            measureGroups.Add(speakerable, measureGroup);
                        }

                        speakerable.IsMeasuring = true;
                        measureGroup.Add(speakerable);
                    }
                } else if (item is SingleSpeakerMate singleSpeakerMate) {
                    if (confVm.MeasureSpeakerMate) {
                        // Speaker-mate items share the group of their line's Speakerable, so items
                        // on the same line never measure at the same time.
                        if (!measureGroups.TryGetValue(singleSpeakerMate.Line.Speakerable, out var measureGroup)) {
                            measureGroup = new List<DiagnosableItem>();
                            measureGroups.Add(singleSpeakerMate.Line.Speakerable, measureGroup);
                        }

                        singleSpeakerMate.IsMeasuring = true;
                        measureGroup.Add(singleSpeakerMate);

                        willMeasureSpeakerMates = true;
                    }
                }

                // Every confirmed item is deselected, including those that ended up in no group.
                item.IsSelected = false;
            }

            // When the dialog options rule out every item, nothing starts and no item was flagged
            // as measuring.
            if (measureGroups.Count == 0) {
                return;
            }

            Task.Factory.StartNew(async () => {
                // The new source is stored before any measuring, so StopMeasure cancels this run.
                var token = (m_measureCancellationTokenSource = new CancellationTokenSource()).Token;

                // Flag the start of the session.

                if (VersionHandler.IsAny(VersionType.Development, VersionType.Debug)) {
                    if (willMeasureSpeakerMates) {
                        MeasurementsHelper.WriteToSpeakerMateDebugLog("--------------------------------------------------------------------------------------------------------");
                    }
                }

                var hasErrors = false;

                // Run all measuring in parallel for every speaker or speaker line.

                await Parallel.ForEachAsync(measureGroups.Values, CancellationToken.None, async (groupItems, _) => {
                    foreach (var item in groupItems) {
                        try {
                            // After a cancel, the remaining items are skipped but still pass
                            // through finally, so IsMeasuring is cleared for them too.
                            if (token.IsCancellationRequested) {
                                continue;
                            }

                            switch (item) {
                                case SingleSpeakerable speakerable: {
                                    if (!MeasurementsHelper.MeasureImpedance(speakerable, confVm.IsVerification, Configuration.Impedance, token)) {
                                        // User may cancel while measuring, so distinguish between a cancelled measurement and a safety fail.
                                        if (token.IsCancellationRequested) {
                                            // A cancelled measurement is not an error and keeps
                                            // the Ready result set at the start.
                                            break;
                                        }

                                        hasErrors = true;
                                        // A measurement that failed without being cancelled marks
                                        // the item Warning and flags the run as having errors.
                                        speakerable.MeasurementSessionResult = DiagnosticsMeasureResult.Warning;
                                        speakerable.MeasurementSessionResultDescription = AudioCommonTextKeys.MeasurementFailed.GetString();

                                        break;
                                    }

                                    speakerable.MeasurementSessionResult = DiagnosticsMeasureResult.Pass;
                                    speakerable.MeasurementSessionResultDescription = AudioCommonTextKeys.MeasurementDone.GetString();
                                    break;
                                }
                                case SingleSpeakerMate singleSpeakerMate: {
                                    if (!await MeasurementsHelper.MeasureSpeakerMate(singleSpeakerMate, confVm.IsVerification, confVm.ShouldReferenceSPL, confVm.ShouldReferenceCabinetOrientation, confVm.ShouldReferenceTemperature, Configuration.SpeakerMate, token)) {
                                        // User may cancel while measuring.
                                        if (token.IsCancellationRequested) {
                                            break;
                                        }

                                        hasErrors = true;
                                        singleSpeakerMate.MeasurementSessionResult = DiagnosticsMeasureResult.Warning;
                                        singleSpeakerMate.MeasurementSessionResultDescription = AudioCommonTextKeys.MeasurementFailed.GetString();
                                        break;
                                    }

                                    singleSpeakerMate.MeasurementSessionResult = DiagnosticsMeasureResult.Pass;
                                    singleSpeakerMate.MeasurementSessionResultDescription = AudioCommonTextKeys.MeasurementDone.GetString();
                                    break;
                                }
                            }
                        } catch (Exception e) {
                            // An exception affects only this item: it is logged, the item is
                            // marked Warning, and the group goes on with its next item.
                            e.LogAsError("Exception during measurement");
                            hasErrors = true;
                            item.MeasurementSessionResult = DiagnosticsMeasureResult.Warning;
                            item.MeasurementSessionResultDescription = AudioCommonTextKeys.MeasurementFailed.GetString();
                        } finally {
                            // IsMeasuring is cleared on every path, so MeasuringCount can drop to
                            // zero and new runs or selections are allowed again.
                            item.IsMeasuring = false;
                        }
                    }
                });

                // Remove measuring status from all measuring items when returning to the data view.

                if (!hasErrors) {
                    foreach (var item in measureGroups.Values.SelectMany((x) => x)) {
                        item.MeasurementSessionResult = DiagnosticsMeasureResult.Ready;
                        item.MeasurementSessionResultDescription = string.Empty;
                    }
                }

                // Focus back to the data view mode.
                if (!hasErrors) {
                    Mode = DiagnosticsViewMode.ViewData;
                }
            });
        }

        /// <summary>Stops the measure.</summary>
        public void StopMeasure() {
            // Only signals the token; items finish or skip on their own and clear IsMeasuring in
            // their finally blocks.
            m_measureCancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Updates the automatic scale.
        /// </summary>
        public void UpdateAutoScale() {
            // Nothing happens without selected details, with autoscale off, or when called again
            // while an autoscale is already running.
            if (SelectedDetails == null) {
                return;
            }

            if (!ImpedanceGraphAutoscale) {
                return;
            }

            if (m_isAutoscaling) {
                return;
            }

            try {
                // The flag stays set while the bounds are written, so the resulting Min and Max
                // events do not switch autoscale off.
                m_isAutoscaling = true;

                IEnumerable<SingleSpeakerable>? selectedDetails;

                switch (SelectedDetails) {
                    // A comparer contributes all compared items and a single speakerable
                    // contributes itself; other detail types leave the bounds alone.
                    case ImpedanceComparerController comparer: selectedDetails = comparer.Compared; break;
                    case SingleSpeakerable x: selectedDetails = x.ToEnumerable(); break;
                    default: return;
                }

                var max = double.MinValue;
                var min = double.MaxValue;

                var hadValue = false;

                foreach (var speakerable in selectedDetails) {
                    // The reference tube limits, both measurement point sets and the reference
                    // area are all considered, so the fitted range shows every plotted curve.
                    foreach (var point in speakerable.ReferenceTubeUpper.Merge(speakerable.ReferenceTubeLower, speakerable.SelectedMeasurementInTubePoints, speakerable.SelectedMeasurementOutOfTubePoints, speakerable.ReferenceArea)) {
                        // NaN points mark gaps and are skipped so they cannot break Min and Max.
                        if (double.IsNaN(point.Y)) {
                            continue;
                        }

                        hadValue = true;

                        max = Math.Max(max, point.Y);
                        min = Math.Min(min, point.Y);
                    }
                }

                // Without any real value the bounds stay as they were.
                if (max < min || !hadValue) {
                    return;
                }

                // mean holds a tenth of the span and pads both ends. Example: Y from 4 to 16 gives
                // mean 1.2, so min becomes 2.8 and max 17.2.
                var mean = (max - min) * 0.1;

                if (!min.Equals(double.MinValue)) {
                    min -= mean;
                }

                if (!max.Equals(double.MaxValue)) {
                    max += mean;
                }

                // Round to keep bounds simple.
                max = Math.Round(max, MidpointRounding.AwayFromZero);
                min = Math.Round(min, MidpointRounding.ToZero);

                ImpedanceGraphBounds.LeftBounds.UpdateBounds(min, max, false);
            } catch (Exception e) {
                // An autoscale error is logged and the previous bounds are kept.
                e.LogAsError("Can't autoscale");
            } finally {
                m_isAutoscaling = false;
            }
        }

        /// <summary>
        /// Updates the counters.
        /// </summary>
        public void UpdateCounters() {
            Task.Factory.StartNewCollective(() => {
                var notMeasuredCount = 0;
                var passCount = 0;
                var warningCount = 0;
                var failCount = 0;
                var invalidCount = 0;
                var selectedCount = 0;
                var measuringCount = 0;
                var searchResultsCount = 0;

                foreach (var item in m_speakers.SelectMany((x) => x.GetDiagnosableItems())) {
                    switch (item.MeasureStatus) {
                        case DiagnosticsMeasureResult.Ready: notMeasuredCount++; break;
                        case DiagnosticsMeasureResult.Pass: passCount++; break;
                        case DiagnosticsMeasureResult.Warning: warningCount++; break;
                        case DiagnosticsMeasureResult.Fail: failCount++; break;
                        case DiagnosticsMeasureResult.Invalid: invalidCount++; break;
                        // A status outside the five known values throws and aborts this recount.
                        default: throw new ArgumentOutOfRangeException();
                    }

                    if (item.IsMeasuring) {
                        measuringCount++;
                    }

                    if (item.IsSelected) {
                        selectedCount++;
                    }

                    // SearchResultsCount is the number of items UpdateFilterAsync marked as
                    // filtered.
                    if (item.IsFiltered) {
                        searchResultsCount++;
                    }
                }

                // MeasuringCount is what StartMeasure and the selection commands check before
                // acting.
                MeasuringCount = measuringCount;
                SelectedCount = selectedCount;
                NotMeasuredCount = notMeasuredCount;
                PassCount = passCount;
                WarningCount = warningCount;
                FailCount = failCount;
                InvalidCount = invalidCount;
                SearchResultsCount = searchResultsCount;
            }, 100);
        }
    }
}
