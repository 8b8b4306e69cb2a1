/*
 * A WPF user control that edits the pre-output custom FIR filter set as its DataContext. It lists
 * a library of tap sets (wrappers) next to a live "Current" wrapper that follows the filter. When
 * the DataContext becomes such a filter, the list is rebuilt from the owning equalizer's library
 * and a RealCustomFIRWrapper is subscribed to the filter's sample rate and taps. Any other
 * DataContext empties the list and disposes that wrapper. Routed commands import tap sets into
 * both the visible list and the equalizer library, export the filter's taps to CSV, and apply,
 * refresh, open or remove the selected entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Controls.Charting;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Extensions;
using DalroVio.Graphics.Windows;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.Utilities;
using Path = DalroVio.IO.Path;
using Rect = DalroVio.Graphics.Rect;

namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class PreOutputCustomFIRSettingsControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Upper bound on the visible wrapper list; CanImportTaps disables import once m_Wrappers
        /// holds 100 entries.
        /// </summary>
        private const int MAX_ALLOWED_IMPORTED_TAPS = 100;
        /// <summary>
        /// Dialog filter in "description|pattern" form, used by the export command's save-path
        /// dialog.
        /// </summary>
        private const string CUSTOM_FIR_WRAPPER_FILTER_EXP = "CSV file|*.csv";
        private const double TAPS_MINIMUM_TIME = 0d;

        /// <summary>
        /// Spans 384 sampling intervals at 96 kHz, rounded to four decimals and offset from the
        /// minimum time. Static initializers run in textual order, so this field must stay above
        /// m_TapsZooms; below it, the tap zoom widths would be computed from 0.
        /// </summary>
        private static readonly double m_TapsMaximumTime = TapsMinimumTime + Math.Round(384 * CustomFIR.GetSamplingInterval(SamplingRate.Hz96K), 4);

        #endregion

        #region Commands

        public static readonly RoutedUICommand ImportTaps = new RoutedUICommand("Import taps", "ImportTaps", typeof(PreOutputCustomFIRSettingsControl));
        public static readonly RoutedUICommand ExportTaps = new RoutedUICommand("Export taps", "ExportTaps", typeof(PreOutputCustomFIRSettingsControl));
        public static readonly RoutedUICommand RemoveSelectedTaps = new RoutedUICommand("Remove selected taps", "RemoveSelectedTaps", typeof(PreOutputCustomFIRSettingsControl));
        public static readonly RoutedUICommand ApplySelectedTaps = new RoutedUICommand("Apply selected taps", "ApplySelectedTaps", typeof(PreOutputCustomFIRSettingsControl));
        public static readonly RoutedUICommand OpenSelectedTaps = new RoutedUICommand("Open selected taps file", "OpenSelectedTaps", typeof(PreOutputCustomFIRSettingsControl));
        public static readonly RoutedUICommand RefreshSelectedTaps = new RoutedUICommand("Refresh selected taps", "RefreshSelectedTaps", typeof(PreOutputCustomFIRSettingsControl));

        #endregion

        #region Zooms

        /// <summary>
        /// Provides the different magnitude zoom settings collection for this <see cref="UserControl"/>.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection
        {
            // Exposes the static array as a read-only collection so bound views cannot replace
            // zoom entries.
            get { return m_MagnitudeZooms.AsReadOnly(); }
        }

        /// <summary>
        /// Provides the different phase zoom settings collection for this <see cref="UserControl"/>.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection
        {
            get { return m_PhaseZooms.AsReadOnly(); }
        }

        /// <summary>
        /// Provides the different taps zoom settings collection for this <see cref="UserControl"/>.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> TapsBoundsCollection
        {
            get { return m_TapsZooms.AsReadOnly(); }
        }

        /// <summary>
        /// Each Rect covers X from 10 to 10 + 24990 = 25000 and Y from its Y to Y + Height. For
        /// example, the fourth entry runs from -42 to -42 + 48 = 6, matching its label.
        /// </summary>
        private static readonly ZoomEntry[] m_MagnitudeZooms = new ZoomEntry[]
            {
                new ZoomEntry("[-24, 24]", new Rect(10.0, -24.0, 24990.0, 48.0), 1.0, 6.0, ""),
                new ZoomEntry("[-20, 20]", new Rect(10.0, -20.0, 24990.0, 40.0), 1.0, 5.0, ""),
                new ZoomEntry("[-12, 12]", new Rect(10.0, -12.0, 24990.0, 24.0), 1.0, 3.0, ""),
                new ZoomEntry("[-42,  6]", new Rect(10.0, -42.0, 24990.0, 48.0), 1.0, 6.0, ""),
                new ZoomEntry("[-60, 60]", new Rect(10.0, -60.0, 24990.0, 120.0), 3.0, 5.0, "")
            };

        /// <summary>
        /// Same horizontal span as the magnitude zooms; vertically, for example, -180 + 360 = 180
        /// gives the symmetric range in the label.
        /// </summary>
        private static readonly ZoomEntry[] m_PhaseZooms = new ZoomEntry[]
            {
                new ZoomEntry("[-180, 180]", new Rect(10.0, -180.0, 24990.0, 360.0), 5.0, 9.0, ""),
                new ZoomEntry("[-90, 90]", new Rect(10.0, -90.0, 24990.0, 180.0), 2.5, 9.0, ""),
                new ZoomEntry("[-45, 45]", new Rect(10.0, -45.0, 24990.0, 90.0), 1.25, 9.0, "")
            };

        /// <summary>
        /// Gets the minimum time value possible.
        /// </summary>
        public static double TapsMinimumTime
        {
            // Backs the const so that m_TapsMaximumTime and the tap zoom widths can read the
            // minimum through a property.
            get { return TAPS_MINIMUM_TIME; }
        }

        /// <summary>
        /// Gets the maximum time value possible.
        /// </summary>
        public static double TapsMaximumTime
        {
            get { return m_TapsMaximumTime; }
        }

        /// <summary>
        /// Horizontal extent is the full tap time range starting at 0. In every row the third
        /// argument is one fiftieth of the rectangle height, e.g. 0.4 = 20 / 50 and 0.04 = 2 / 50.
        /// </summary>
        private static readonly ZoomEntry[] m_TapsZooms = new ZoomEntry[]
            {
                new ZoomEntry("[-10, 10]", new Rect(0.0, -10.0, m_TapsMaximumTime - TapsMinimumTime, 20.0), 0.4, 5.0, ""),
                new ZoomEntry("[-1, 1]", new Rect(0.0, -1.0, m_TapsMaximumTime - TapsMinimumTime, 2.0), 0.04, 5.0, ""),
                new ZoomEntry("[-0.1, 0.1]", new Rect(0.0, -0.1, m_TapsMaximumTime - TapsMinimumTime, 0.2), 0.004, 5.0, ""),
                new ZoomEntry("[-0.01, 0.01]", new Rect(0.0, -0.01, m_TapsMaximumTime - TapsMinimumTime, 0.02), 0.0004, 5.0, ""),
                new ZoomEntry("[-0.001, 0.001]", new Rect(0.0, -0.001, m_TapsMaximumTime - TapsMinimumTime, 0.002), 0.00004, 5.0, "")
            };

        /// <summary>
        /// Shared empty view used as the Wrappers default and whenever no filter is bound, so
        /// bindings never receive null.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<CustomFIRWrapper> m_EmptyWrappers = new SimpleObservableCollection<CustomFIRWrapper>().AsReadOnlyObservable();

        #endregion

        #region Private Members

        /// <summary>
        /// Seeded with 0 in the constructor and reseeded on every filter change, so its sequence is
        /// reproducible for a given library size.
        /// </summary>
        private Random m_Random;
        /// <summary>
        /// Mutable backing list for Wrappers; null while no filter is bound, which CanImportTaps
        /// checks before allowing import.
        /// </summary>
        private SimpleObservableCollection<CustomFIRWrapper> m_Wrappers;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the custom FIR wrappers library.
        /// </summary>
        /// <param name="equalizer">The equalizer.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        private static IEnumerable<CustomFIRWrapper> GetLibrary(IEqualizer equalizer)
        {
            // Dispatches on the concrete equalizer type because both supported equalizers expose
            // the library separately; any other type throws InvalidOperationException.
            if (equalizer is DSP4OutputEqualizer)
                return ((DSP4OutputEqualizer) equalizer).GetCustomFIRWrappersLibrary();

            if (equalizer is DSP4PreOutputEqualizer)
                return ((DSP4PreOutputEqualizer) equalizer).GetCustomFIRWrappersLibrary();

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Adds the specified custom FIR wrapper to library.
        /// </summary>
        /// <param name="equalizer">The equalizer.</param>
        /// <param name="wrapper">The wrapper.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        private static bool AddToLibrary(IEqualizer equalizer, CustomFIRWrapper wrapper)
        {
            // Same dispatch as GetLibrary; the import handler ignores the returned flag.
            if (equalizer is DSP4OutputEqualizer)
                return ((DSP4OutputEqualizer) equalizer).AddCustomFIRWrapperToLibrary(wrapper);

            if (equalizer is DSP4PreOutputEqualizer)
                return ((DSP4PreOutputEqualizer) equalizer).AddCustomFIRWrapperToLibrary(wrapper);

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Removes the specified custom FIR wrapper from library.
        /// </summary>
        /// <param name="equalizer">The equalizer.</param>
        /// <param name="wrapper">The wrapper.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        private static bool RemoveFromLibrary(IEqualizer equalizer, CustomFIRWrapper wrapper)
        {
            // A null wrapper fails both checks and therefore also ends in
            // InvalidOperationException, just like an unsupported equalizer.
            if (equalizer is DSP4OutputEqualizer && wrapper != null)
                return ((DSP4OutputEqualizer) equalizer).RemoveCustomFIRWrapperFromLibrary(wrapper);

            if (equalizer is DSP4PreOutputEqualizer && wrapper != null)
                return ((DSP4PreOutputEqualizer) equalizer).RemoveCustomFIRWrapperFromLibrary(wrapper);

            throw new InvalidOperationException();
        }
        
        #endregion

        /// <summary>
        /// Read-only dependency property for binding; only this control can replace the collection,
        /// through WrappersPropertyKey.
        /// </summary>
        public SimpleReadOnlyObservableCollection<CustomFIRWrapper> Wrappers
        {
            get => (SimpleReadOnlyObservableCollection<CustomFIRWrapper>)GetValue(WrappersProperty);
            private set => SetValue(WrappersPropertyKey, value);
        }

        /// <summary>
        /// Registered with m_EmptyWrappers as default, so the property starts as an empty, non-null
        /// collection.
        /// </summary>
        private static readonly DependencyPropertyKey WrappersPropertyKey = DependencyProperty.RegisterReadOnly("Wrappers", typeof(SimpleReadOnlyObservableCollection<CustomFIRWrapper>), typeof(PreOutputCustomFIRSettingsControl), new FrameworkPropertyMetadata(m_EmptyWrappers));
        public static readonly DependencyProperty WrappersProperty = WrappersPropertyKey.DependencyProperty;

        /// <summary>
        /// Live wrapper mirroring the bound filter; kept outside Wrappers, so the visibility
        /// checkboxes and list commands never act on it.
        /// </summary>
        public CustomFIRWrapper CurrentWrapper
        {
            get => (CustomFIRWrapper)GetValue(CurrentWrapperProperty);
            private set => SetValue(CurrentWrapperPropertyKey, value);
        }

        /// <summary>
        /// AffectsRender makes WPF re-render the control whenever the current wrapper is replaced.
        /// </summary>
        private static readonly DependencyPropertyKey CurrentWrapperPropertyKey = DependencyProperty.RegisterReadOnly("CurrentWrapper", typeof(CustomFIRWrapper), typeof(PreOutputCustomFIRSettingsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty CurrentWrapperProperty = CurrentWrapperPropertyKey.DependencyProperty;

        public PreOutputCustomFIRSettingsControl()
        {
            InitializeComponent();

            // Seed 0 gives the same random sequence on every construction.
            m_Random = new Random(0);

            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// A filter DataContext rebuilds everything. Anything else, including null, resets to the
        /// empty state and disposes the current wrapper so it stops listening to the previous
        /// filter.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is PreOutputCustomFIRFilter filter)
            {
                OnCustomFIRFilterChanged(filter);
            }
            else
            {
                m_Wrappers = null;
                Wrappers   = m_EmptyWrappers;

                // Disposal unsubscribes the wrapper from the old filter's SampleRate and Taps
                // events; skipping it would keep the old filter updating a discarded wrapper.
                if (CurrentWrapper is IDisposable)
                    ((IDisposable) CurrentWrapper).Dispose();

                CurrentWrapper = null;
            }
        }

        private void OnCustomFIRFilterChanged(PreOutputCustomFIRFilter filter)
        {
            // Reseeding and then skipping ahead makes the generator state depend only on the
            // library size.
            m_Random = new Random(0);

            // The library is enumerated here for its count and again when the list is built.
            int count = GetLibrary(filter.Layer.Equalizer).Count();

            // Advances the generator two NextColor draws per existing entry; with 3 entries, 6
            // draws are consumed before the generator is handed to imports.
            for (int i = 0; i < count; i++)
            {
                m_Random.NextColor();
                m_Random.NextColor();
            }

            // The new wrapper subscribes to the filter in its constructor; the previous one is
            // disposed only after it is created.
            var currentWrapper = new RealCustomFIRWrapper("Current", filter);

            if (CurrentWrapper is IDisposable)
                ((IDisposable) CurrentWrapper).Dispose();

            CurrentWrapper = currentWrapper;

            // ToList copies the library, so later changes must update both m_Wrappers and the
            // equalizer library, as the import and remove handlers do.
            m_Wrappers = new SimpleObservableCollection<CustomFIRWrapper>(GetLibrary(filter.Layer.Equalizer).ToList());
            Wrappers   = m_Wrappers.AsReadOnlyObservable();
        }

        #region Commands Events

        private void OnImportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (DataContext is PreOutputCustomFIRFilter filter)
            {
                // The reseeded generator is passed in so imported wrappers draw from the same
                // sequence the filter change advanced.
                if (CustomFirHelper.TryImportTaps(filter, out CustomFIRWrapper wrapper, m_Random))
                {
                    // The wrapper is added to the visible list and then to the library, keeping
                    // the two in step.
                    m_Wrappers.Add(wrapper);

                    AddToLibrary(filter.Layer.Equalizer, wrapper);
                }
            }
        }

        private void OnExportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (DataContext is PreOutputCustomFIRFilter filter)
            {
                // The dialog is resolved from the Caliburn.Micro IoC container at call time.
                SelectedPathDialogResult result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.File) {Filter = CUSTOM_FIR_WRAPPER_FILTER_EXP});

                if (!result.WasCanceled)
                {
                    // CreateText overwrites any existing file at the chosen path.
                    using (TextWriter writer = System.IO.File.CreateText(result.SelectedPath))
                    {
                        // Writes one header line with the sample rate, then one tap value per
                        // line; 3 taps produce 4 lines.
                        writer.WriteLine("Taps - Sample Rate:{0}", filter.SampleRate.EditableState);
                        for (int i = 0; i < filter.Taps.EditableState.Count(); i++)
                        {
                            writer.WriteLine("{0}", filter.Taps.EditableState.ElementAt(i));
                        }
                    }
                }
            }
        }

        private void CanImportTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            // Import needs a bound filter (non-null list) and fewer than MAX_ALLOWED_IMPORTED_TAPS
            // entries.
            e.CanExecute = m_Wrappers != null && m_Wrappers.Count < MAX_ALLOWED_IMPORTED_TAPS;
        }

        private void CanExportTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DataContext is PreOutputCustomFIRFilter filter && filter.Taps != null)
            {
                // Export is offered only when the filter has at least one tap.
                e.CanExecute = filter.Taps.EditableState.Count() > 0;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void OnRemoveSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper && DataContext is PreOutputCustomFIRFilter filter)
            {
                // Removing the last remaining entry also resets the filter's taps to their default
                // state.
                if (m_Wrappers.Count == 1)
                    filter.Taps.EditableState = filter.Taps.StateDetails.Default;

                m_Wrappers.Remove(wrapper);

                // Library removal follows the list removal; RemoveFromLibrary throws if the
                // equalizer type is unsupported.
                RemoveFromLibrary(filter.Layer.Equalizer, wrapper);
            }
        }

        private void CanRemoveSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when the list box exists and its selection is a CustomFIRWrapper.
            e.CanExecute = ((listBoxWrappers != null && listBoxWrappers.SelectedItem != null) ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null) != null;
        }

        private void OnApplySelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper = (listBoxWrappers != null && listBoxWrappers.SelectedItem != null) ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;

            if (wrapper == null)
                return;

            PreOutputCustomFIRFilter filter = DataContext as PreOutputCustomFIRFilter;

            if (filter == null)
                return;

            // The helper's result is ignored; a failed apply leaves the filter as it was, as far
            // as this handler is concerned.
            CustomFirHelper.TryApplyTaps(filter, wrapper);
        }

        private void CanApplySelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            PreOutputCustomFIRFilter filter = DataContext as PreOutputCustomFIRFilter;

            // Blocks apply while the filter reports IsUpdating, as well as when nothing suitable
            // is selected.
            e.CanExecute = filter != null && !filter.IsUpdating && listBoxWrappers.SelectedItem is CustomFIRWrapper;
        }

        private void OnOpenSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper)
            {
                try
                {
                    // Any exception from opening the reference file is swallowed so the command
                    // cannot crash the UI.
                    LinkOpener.TryOpenPath(wrapper.ReferenceFile);
                }
                catch (Exception)
                {
                    // Do Nothing!
                }
            }
        }

        private void CanOpenSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper = (listBoxWrappers != null && listBoxWrappers.SelectedItem != null) ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;

            // Open is offered only when the reference path is valid and the file currently exists
            // on disk.
            e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && System.IO.File.Exists(wrapper.ReferenceFile);
        }

        private void OnRefreshSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper)
            {
                if (DataContext is PreOutputCustomFIRFilter filter)
                    CustomFirHelper.TryUpdateWrapperTaps(filter, wrapper);
            }
        }

        private void CanRefreshSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
        {
            CustomFIRWrapper wrapper = (listBoxWrappers != null && listBoxWrappers.SelectedItem != null) ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;

            // Same requirement as open: refreshing reads the reference file, so it must exist.
            e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && System.IO.File.Exists(wrapper.ReferenceFile);
        }

        #endregion

        private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking inside an item's text box selects that item, so the selection-based
            // commands target the row being edited.
            listBoxWrappers.SelectedItem = (sender as TextBox).DataContext;
        }

        private void chkMagnitude_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            // Copies the checkbox state to every library entry; CurrentWrapper is not in Wrappers
            // and is unaffected.
            foreach (CustomFIRWrapper wrapper in Wrappers)
                wrapper.IsMagnitudeVisible = chk.IsChecked.Value;
        }

        private void chkPhase_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;

            foreach (CustomFIRWrapper wrapper in Wrappers)
                wrapper.IsPhaseVisible = chk.IsChecked.Value;
        }

        private void chkTaps_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            foreach (CustomFIRWrapper wrapper in Wrappers)
                wrapper.AreTapsVisible = chk.IsChecked.Value;
        }

        /// <summary>
        /// Wrapper tracking a live filter: it starts from the filter's sample rate and taps and
        /// calls UpdateTaps whenever either EditableState changes.
        /// </summary>
        private class RealCustomFIRWrapper : CustomFIRWrapper, IDisposable
        {
            #region Private Members

            private PreOutputCustomFIRFilter m_Filter;

            #endregion
            
            #region Constructor & Destructor

            /// <summary>
            /// The base constructor receives a snapshot of the filter's current sample rate and
            /// taps.
            /// </summary>
            public RealCustomFIRWrapper(string name, PreOutputCustomFIRFilter filter) : base(name, filter.SampleRate.EditableState, filter.Taps.EditableState.AsArray())
            {
                if (filter == null)
                    throw new ArgumentNullException("filter");

                m_Filter = filter;

                // These subscriptions keep the wrapper in sync; Dispose must remove them, or the
                // filter keeps this wrapper alive.
                m_Filter.SampleRate.PropertyChanged += OnSampleRatePropertyChanged;
                m_Filter.Taps      .PropertyChanged += OnFilterTapsPropertyChanged;
            }

            public void Dispose()
            {
                Dispose(true);

                GC.SuppressFinalize(this);
            }

            #endregion

            #region Close & Dispose

            private void OnFilterTapsPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only EditableState changes matter; other property notifications are ignored.
                if (e.PropertyName.Equals("EditableState"))
                {
                    // The event args are cast to the typed form, and the owning filter is reached
                    // through the sender's Container, not m_Filter.
                    PropertyChangedEventArgs<IEnumerable<double>> args   = (PropertyChangedEventArgs<IEnumerable<double>>) (object) e;
                    PreOutputCustomFIRFilter                      filter = (PreOutputCustomFIRFilter)                      ((IEditableComponent<IEnumerable<double>>) sender).Container;
				
                    // New taps are combined with the filter's current sample rate, so both values
                    // stay consistent.
                    UpdateTaps(filter.SampleRate.EditableState, args.NewValue.AsArray());
                }
            }

            private void OnSampleRatePropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName.Equals("EditableState"))
                {
                    PropertyChangedEventArgs<SamplingRate> args   = (PropertyChangedEventArgs<SamplingRate>) (object) e;
                    PreOutputCustomFIRFilter               filter = (PreOutputCustomFIRFilter)               ((IEditableComponent<SamplingRate>) sender).Container;

                    // A new sample rate is combined with the filter's current taps.
                    UpdateTaps(args.NewValue, filter.Taps.EditableState.ToArray());
                }
            }

            /// <summary>
            /// Only an explicit Dispose unsubscribes; the finalizer path passes false and leaves
            /// the handlers and m_Filter untouched.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    m_Filter.Taps.PropertyChanged       -= OnFilterTapsPropertyChanged;
                    m_Filter.SampleRate.PropertyChanged -= OnSampleRatePropertyChanged;
                    
                    m_Filter = null;
                }
            }

            /// <summary>
            /// Finalizer fallback calling Dispose(false); Dispose() suppresses it after cleanup.
            /// </summary>
            ~RealCustomFIRWrapper()
            {
                Dispose(false);
            }

            #endregion
        }
    }
}
