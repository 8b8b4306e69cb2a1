/*
 * Code-behind for a WPF control that shows and edits a DSP4 custom FIR filter alongside a library
 * of stored tap sets for the filter's equalizer. When the DataContext becomes a CustomFIRFilter,
 * the control wraps that filter as the "Current" entry, which tracks the filter's live sample rate
 * and taps. It also copies the equalizer's library into an observable collection that the view
 * binds to through the read-only Wrappers property. Routed commands import, export, remove, apply,
 * open and refresh tap sets. Each change made to the local collection is mirrored into the
 * equalizer's library through the static helpers, which accept only the output and pre-output DSP4
 * equalizers.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Extensions;
using DalroVio.Graphics.Windows;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CustomFIRFilter = DalroVio.Audio.Models.DSP4.OutputEqualizer.CustomFIRFilter;
using File = System.IO.File;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;

namespace DalroVio.Audio.Models.DSP4.UI
{
  /// <summary>
  /// Interaction logic for CustomFIRSettingsControl.xaml
  /// </summary>
  public partial class CustomFIRSettingsControl
  {
    #region Constant data
    /// <summary>
    /// Adapts a live CustomFIRFilter to the CustomFIRWrapper shape used by the library list. It
    /// starts from the filter's current sample rate and taps, then subscribes to both components so
    /// that later edits are passed on through UpdateTaps. Owners must call Dispose to detach those
    /// handlers; otherwise the filter's events keep this wrapper alive.
    /// </summary>
    private class RealCustomFIRWrapper : DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper, IDisposable
		{
			/// <summary>
			/// Set to null by Dispose(true), so the wrapper must not be used after disposal.
			/// </summary>
			private CustomFIRFilter m_Filter;

			/// <summary>
			/// The base call reads filter.SampleRate and filter.Taps before the constructor body
			/// runs, so the filter must be non-null when the base constructor is invoked.
			/// </summary>
			public RealCustomFIRWrapper(string name, CustomFIRFilter filter)
			: base(name, filter.SampleRate.EditableState, filter.Taps.EditableState.AsArray<double>()) {
				if (filter == null) {
					throw new System.ArgumentNullException("filter");
				}
				m_Filter = filter;
				// Removing a delegate built from the same target and method detaches it, so
				// Dispose can rebuild the delegates instead of storing them.
				m_Filter.SampleRate.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnSampleRatePropertyChanged);
				m_Filter.Taps.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnFilterTapsPropertyChanged);
			}

			public void Dispose() {
				Dispose(true);
				System.GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Only EditableState changes are handled. The event args are cast to the generic typed
			/// form, so the Taps component must raise them with an IEnumerable&lt;double&gt;
			/// payload. The sample rate is read back from the owning filter, because the UpdateTaps
			/// call needs both values at once.
			/// </summary>
			private void OnFilterTapsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
				if (e.PropertyName.Equals("EditableState")) {
					DalroVio.ComponentModel.PropertyChangedEventArgs<System.Collections.Generic.IEnumerable<double>> obj = (DalroVio.ComponentModel.PropertyChangedEventArgs<System.Collections.Generic.IEnumerable<double>>)e;
					CustomFIRFilter customFIRFilter = (DalroVio.Audio.Models.DSP4.OutputEqualizer.CustomFIRFilter)((DalroVio.Entities.Components.IComponent)(DalroVio.Entities.Components.Generic.IEditableComponent<System.Collections.Generic.IEnumerable<double>>)sender).Container;
					this.UpdateTaps(customFIRFilter.SampleRate.EditableState, obj.NewValue.AsArray<double>());
				}
			}

			/// <summary>
			/// Mirror of the taps handler. It takes the new sample rate from the typed event args
			/// and reads the taps from the container filter, then rebuilds the wrapper's data from
			/// both.
			/// </summary>
			private void OnSampleRatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
				if (e.PropertyName.Equals("EditableState")) {
					DalroVio.ComponentModel.PropertyChangedEventArgs<DalroVio.Audio.Common.Filters.Enums.SamplingRate> prop = (DalroVio.ComponentModel.PropertyChangedEventArgs<DalroVio.Audio.Common.Filters.Enums.SamplingRate>)e;
					CustomFIRFilter customFIRFilter = (DalroVio.Audio.Models.DSP4.OutputEqualizer.CustomFIRFilter)((DalroVio.Entities.Components.IComponent)(DalroVio.Entities.Components.Generic.IEditableComponent<DalroVio.Audio.Common.Filters.Enums.SamplingRate>)sender).Container;
					this.UpdateTaps(prop.NewValue, customFIRFilter.Taps.EditableState.ToArray<double>());
				}
			}

			/// <summary>
			/// When called from the finalizer (disposing false), nothing is touched, because the
			/// filter and its components may already have been collected.
			/// </summary>
			private void Dispose(bool disposing) {
				if (disposing) {
					m_Filter.SampleRate.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnSampleRatePropertyChanged);
					m_Filter.Taps.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnFilterTapsPropertyChanged);
					m_Filter = null;
				}
			}

			~RealCustomFIRWrapper() { Dispose(false); }
		}

    /// <summary>
    /// Dialog filter string in the "description|pattern" form that the export save dialog uses.
    /// </summary>
    private const string CUSTOM_FIR_WRAPPER_FILTER_EXP = "CSV file|*.csv";
    /// <summary>
    /// Upper bound on the number of library entries. CanImportTaps enforces it and disables import
    /// once the collection reaches this count.
    /// </summary>
    private const int MAX_ALLOWED_IMPORTED_TAPS = 100;
    private const double TAPS_MINIMUM_TIME = 0.0;
    #endregion

    /// <summary>
    /// The time span of 384 samples at 44.1 kHz, rounded to four decimals and offset by the minimum
    /// time of 0. This field must stay above m_TapsZooms, because static initializers run in
    /// textual order and the taps zoom rectangles read this value through TapsMaximumTime.
    /// </summary>
    private static double m_TapsMaximumTime = (TapsMinimumTime + Math.Round(384.0 * CustomFIR.GetSamplingInterval(SamplingRate.FS44_1), 4));

    /// <summary>An InputBinding for comand <see cref="M:ImportTaps" />.</summary>
    public static readonly RoutedUICommand ImportTaps = new RoutedUICommand("Import taps", "ImportTaps", typeof (CustomFIRSettingsControl));
    /// <summary>An InputBinding for command <see cref="M:ExportTaps" />.</summary>
    public static readonly RoutedUICommand ExportTaps = new RoutedUICommand("Export taps", "ExportTaps", typeof (CustomFIRSettingsControl));
    /// <summary>An InputBinding for command <see cref="M:RemoveSelectedTaps" />.</summary>
    public static readonly RoutedUICommand RemoveSelectedTaps = new RoutedUICommand("Remove selected taps", "RemoveSelectedTaps", typeof (CustomFIRSettingsControl));
    /// <summary>An InputBinding for command <see cref="M:ApplySelectedTaps" />.</summary>
    public static readonly RoutedUICommand ApplySelectedTaps = new RoutedUICommand("Apply selected taps", "ApplySelectedTaps", typeof (CustomFIRSettingsControl));
    /// <summary>An InputBinding for command <see cref="M:OpenSelectedTaps" />.</summary>
    public static readonly RoutedUICommand OpenSelectedTaps = new RoutedUICommand("Open selected taps file", "OpenSelectedTaps", typeof (CustomFIRSettingsControl));
    /// <summary>An InputBinding for command <see cref="M:RefreshSelectedTaps" />.</summary>
    public static readonly RoutedUICommand RefreshSelectedTaps = new RoutedUICommand("Refresh selected taps", "RefreshSelectedTaps", typeof (CustomFIRSettingsControl));
    /// <summary>
    /// Each Rect is (x, y, width, height). For example, the first entry spans x from 10 to 10 +
    /// 24990 = 25000 and y from -24 to -24 + 48 = 24. The "[-42, 6]" entry uses y = -42 and height
    /// 48, so it ends at 6.
    /// </summary>
    private static readonly ZoomEntry[] m_MagnitudeZooms = new DalroVio.Graphics.Windows.ZoomEntry[5]{
	new DalroVio.Graphics.Windows.ZoomEntry("[-24, 24]", new DalroVio.Graphics.Rect(10.0, -24.0, 24990.0, 48.0), 1.0, 6.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-20, 20]", new DalroVio.Graphics.Rect(10.0, -20.0, 24990.0, 40.0), 1.0, 5.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-12, 12]", new DalroVio.Graphics.Rect(10.0, -12.0, 24990.0, 24.0), 1.0, 3.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-42,  6]", new DalroVio.Graphics.Rect(10.0, -42.0, 24990.0, 48.0), 1.0, 6.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-60, 60]", new DalroVio.Graphics.Rect(10.0, -60.0, 24990.0, 120.0), 3.0, 5.0, "")
	};
    /// <summary>
    /// Phase views share the same 10 to 25000 horizontal range. Each entry halves the previous
    /// vertical span: 360, 180, then 90 around zero.
    /// </summary>
    private static readonly ZoomEntry[] m_PhaseZooms = new DalroVio.Graphics.Windows.ZoomEntry[3]{
	new DalroVio.Graphics.Windows.ZoomEntry("[-180, 180]", new DalroVio.Graphics.Rect(10.0, -180.0, 24990.0, 360.0), 5.0, 9.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-90, 90]", new DalroVio.Graphics.Rect(10.0, -90.0, 24990.0, 180.0), 2.5, 9.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-45, 45]", new DalroVio.Graphics.Rect(10.0, -45.0, 24990.0, 90.0), 1.25, 9.0, "")
	};
    /// <summary>
    /// Taps views start at time 0 and run for TapsMaximumTime. Each step shrinks the amplitude
    /// range tenfold, from ±10 down to ±0.001, and the third argument shrinks tenfold with it.
    /// </summary>
    private static readonly ZoomEntry[] m_TapsZooms = new DalroVio.Graphics.Windows.ZoomEntry[5]{
	new DalroVio.Graphics.Windows.ZoomEntry("[-10, 10]", new DalroVio.Graphics.Rect(0.0, -10.0, CustomFIRSettingsControl.TapsMaximumTime - 0.0, 20.0), 0.4, 5.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-1, 1]", new DalroVio.Graphics.Rect(0.0, -1.0, CustomFIRSettingsControl.TapsMaximumTime - 0.0, 2.0), 0.04, 5.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-0.1, 0.1]", new DalroVio.Graphics.Rect(0.0, -0.1, CustomFIRSettingsControl.TapsMaximumTime - 0.0, 0.2), 0.004, 5.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-0.01, 0.01]", new DalroVio.Graphics.Rect(0.0, -0.01, CustomFIRSettingsControl.TapsMaximumTime - 0.0, 0.02), 0.0004, 5.0, ""),
	new DalroVio.Graphics.Windows.ZoomEntry("[-0.001, 0.001]", new DalroVio.Graphics.Rect(0.0, -0.001, CustomFIRSettingsControl.TapsMaximumTime - 0.0, 0.002), 4E-05, 5.0, "")
	};

    /// <summary>
    /// Gets the magnitude bounds collection <see cref="T:ReadOnlyCollection`1" />.
    /// </summary>
    /// <remarks>
    /// This collection provides different bounds that will be used into <see cref="T:PlotBox" />.
    /// </remarks>
    public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection { get { return m_MagnitudeZooms.AsReadOnly(); } }

    /// <summary>
    /// Gets the phase bounds collection <see cref="T:ReadOnlyCollection`1" />.
    /// </summary>
    /// <remarks>
    /// This collection provides different bounds that will be used into <see cref="T:PlotBox" />.
    /// </remarks>
    public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection { get { return m_PhaseZooms.AsReadOnly(); } }

    /// <summary>Gets the taps bounds collection <see cref="T:ReadOnlyCollection`1" />.</summary>
    /// <remarks>
    /// This collection provides different bounds that will be used into <see cref="T:PlotBox" />.
    /// </remarks>
    public static ReadOnlyCollection<ZoomEntry> TapsBoundsCollection { get { return m_TapsZooms.AsReadOnly(); } }
    
    /// <summary>
    /// Gets the minimum taps time <see cref="T:Double" />.
    /// </summary>
    public static double TapsMinimumTime { get { return 0.0; } }
    
    /// <summary>
    /// Gets the maximum taps time <see cref="T:Double" />.
    /// </summary>
    public static double TapsMaximumTime { get { return CustomFIRSettingsControl.m_TapsMaximumTime; } }

    /// <summary>
    /// Colour source handed to the import helper. It is reseeded with 0 on each filter change, so
    /// the colours drawn depend only on how many entries come before.
    /// </summary>
    private Random m_Random;
    /// <summary>
    /// One shared empty read-only collection. It is the default value of the Wrappers property and
    /// what the control shows whenever no filter is bound.
    /// </summary>
    private static readonly SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper> m_EmptyWrappers = new SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>().AsReadOnlyObservable<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>();
    /// <summary>
    /// Mutable backing list behind Wrappers. It is null while no CustomFIRFilter is the
    /// DataContext.
    /// </summary>
    private SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper> m_Wrappers;

    /// <summary>
    /// Dispatches to the library of one of the two supported equalizer types. Any other equalizer,
    /// including null, raises InvalidOperationException.
    /// </summary>
    private static IEnumerable<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper> GetLibrary(IEqualizer equalizer) {
			if (equalizer is DSP4OutputEqualizer) {
				return ((DSP4OutputEqualizer)equalizer).GetCustomFIRWrappersLibrary();
			}
			if (equalizer is DSP4PreOutputEqualizer) {
				return ((DSP4PreOutputEqualizer)equalizer).GetCustomFIRWrappersLibrary();
			}
			throw new System.InvalidOperationException();
		}

    /// <summary>
    /// Returns the equalizer's own success flag. Callers in this control ignore that flag, so the
    /// local collection is updated even if the library refuses the entry.
    /// </summary>
    private static bool AddToLibrary(IEqualizer equalizer, DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper wrapper) {
			if (equalizer is DSP4OutputEqualizer) {
				return ((DSP4OutputEqualizer)equalizer).AddCustomFIRWrapperToLibrary(wrapper);
			}
			if (equalizer is DSP4PreOutputEqualizer) {
				return ((DSP4PreOutputEqualizer)equalizer).AddCustomFIRWrapperToLibrary(wrapper);
			}
			throw new System.InvalidOperationException();
		}

    /// <summary>
    /// Unlike AddToLibrary, a null wrapper also ends in InvalidOperationException, because neither
    /// branch matches it.
    /// </summary>
    private static bool RemoveFromLibrary(IEqualizer equalizer, DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper wrapper) {
			if (equalizer is DSP4OutputEqualizer && wrapper != null) {
				return ((DSP4OutputEqualizer)equalizer).RemoveCustomFIRWrapperFromLibrary(wrapper);
			}
			if (equalizer is DSP4PreOutputEqualizer && wrapper != null) {
				return ((DSP4PreOutputEqualizer)equalizer).RemoveCustomFIRWrapperFromLibrary(wrapper);
			}
			throw new System.InvalidOperationException();
		}

    /// <summary>
    /// Read-only dependency property: only the private setter can change it, through the key.
    /// AffectsRender makes the control redraw when the current wrapper is replaced.
    /// </summary>
    private static readonly DependencyPropertyKey CurrentWrapperPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("CurrentWrapper", typeof (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper), typeof (CustomFIRSettingsControl), new System.Windows.FrameworkPropertyMetadata((object) null, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>Identifies the <see cref="P:CurrentWrapper" /> dependency property.</summary>
    public static readonly DependencyProperty CurrentWrapperProperty = CustomFIRSettingsControl.CurrentWrapperPropertyKey.DependencyProperty;
    /// <summary>
    /// Defaults to the shared empty collection, so bindings see an empty list instead of null
    /// before any filter is attached.
    /// </summary>
    private static readonly DependencyPropertyKey WrappersPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Wrappers", typeof (DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>), typeof (CustomFIRSettingsControl), new System.Windows.FrameworkPropertyMetadata(CustomFIRSettingsControl.m_EmptyWrappers, FrameworkPropertyMetadataOptions.None));

    /// <summary>Identifies the <see cref="P:Wrappers" /> dependency property.</summary>
    public static readonly DependencyProperty WrappersProperty = CustomFIRSettingsControl.WrappersPropertyKey.DependencyProperty;
    /// <summary>Gets the wrappers <see cref="T:SimpleReadOnlyObservableCollection`1" />.</summary>
    public SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper> Wrappers {
      get { return (SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>) this.GetValue(CustomFIRSettingsControl.WrappersProperty); }
      private set { this.SetValue(CustomFIRSettingsControl.WrappersPropertyKey, (object) value); }
    }

    /// <summary>Gets the current wrapper <see cref="P:CurrentWrapper" />.</summary>
    public DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper CurrentWrapper {
			get {
				return (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper)this.GetValue(CustomFIRSettingsControl.CurrentWrapperProperty);
			}
			private set {
				this.SetValue(CustomFIRSettingsControl.CurrentWrapperPropertyKey, value);
			}
		}

    /// <summary>
    /// Initializes a new instance of the <see cref="T:CustomFIRSettingsControl" />.
    /// </summary>
    public CustomFIRSettingsControl() {
      // The Random instance created here is replaced as soon as a filter is bound, in
      // OnCustomFIRFilterChanged.
      this.InitializeComponent();
      this.m_Random = new Random(0);
      this.DataContextChanged += new DependencyPropertyChangedEventHandler(this.OnDataContextChanged);
    }

    /// <summary>
    /// A DataContext that is not a CustomFIRFilter, including null, clears the list and disposes
    /// the current wrapper. Disposal detaches its handlers from the previous filter.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
      CustomFIRFilter newValue = e.NewValue as CustomFIRFilter;
      if (newValue != null) {
        this.OnCustomFIRFilterChanged(newValue);
      } else {
        this.m_Wrappers = (SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>) null;
        this.Wrappers = CustomFIRSettingsControl.m_EmptyWrappers;
        if (this.CurrentWrapper is IDisposable)
					((IDisposable)(object)this.CurrentWrapper).Dispose();
				this.CurrentWrapper = (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper) null;
      }
    }

    /// <summary>
    /// Rebuilds all per-filter state. The colour generator is advanced by two NextColor draws for
    /// each existing library entry; for example, with 3 entries six colours are skipped, so new
    /// imports continue the same colour sequence. The old current wrapper is disposed before the
    /// new one is created, so at most one wrapper listens to filter events. The library is then
    /// copied into a fresh collection.
    /// </summary>
    private void OnCustomFIRFilterChanged(CustomFIRFilter filter) {
      this.m_Random = new Random(0);
      int libraryCount = CustomFIRSettingsControl.GetLibrary(((Filter)filter).Layer.Equalizer).Count();
			for (int i = 0; i < libraryCount; i++) {
				this.m_Random.NextColor();
				this.m_Random.NextColor();
			}
      if (this.CurrentWrapper is IDisposable)
        ((IDisposable)(object)this.CurrentWrapper).Dispose();
      RealCustomFIRWrapper realCustomFiRwrapper = new RealCustomFIRWrapper("Current", filter);
      this.CurrentWrapper = ((DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper)realCustomFiRwrapper);
      this.m_Wrappers = new SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>(
                CustomFIRSettingsControl.GetLibrary(((Filter)filter).Layer.Equalizer).ToList<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>());
      this.Wrappers = this.m_Wrappers.AsReadOnlyObservable<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>();
    }

		/// <summary>
		/// Import helper results are added both to the visible collection and to the equalizer's
		/// library, so the two stay in step. Nothing is added if there is no filter or if
		/// TryImportTaps returns false.
		/// </summary>
		private void OnImportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CustomFIRFilter customFIRFilter;
			DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFIRWrapper;
			if ((customFIRFilter = (this.DataContext as CustomFIRFilter)) != null && CustomFirHelper.TryImportTaps((DalroVio.Audio.Common.Equalizers.Interfaces.ICustomFirFilter)customFIRFilter, out customFIRWrapper, this.m_Random))
			{
				this.m_Wrappers.Add(customFIRWrapper);
				CustomFIRSettingsControl.AddToLibrary(((Filter)customFIRFilter).Layer.Equalizer, customFIRWrapper);
			}
		}

		/// <summary>
		/// Writes a CSV holding one header line with the sample rate, followed by one tap value per
		/// line in filter order. A cancelled dialog writes nothing. File.CreateText replaces any
		/// existing file at the chosen path.
		/// </summary>
		private void OnExportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CustomFIRFilter customFIRFilter;
			if ((customFIRFilter = (this.DataContext as CustomFIRFilter)) != null)
			{
				SelectPathDialog.SelectedPathDialogResult selectedPathDialogResult = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.Save)
				{
					Filter = CustomFIRSettingsControl.CUSTOM_FIR_WRAPPER_FILTER_EXP
				});
				if (!selectedPathDialogResult.WasCanceled)
				{
					using (System.IO.TextWriter textWriter = File.CreateText(selectedPathDialogResult.SelectedPath))
					{
						textWriter.WriteLine("Taps - Sample Rate:{0}", customFIRFilter.SampleRate.EditableState.ToString());
						// The taps are re-enumerated through Count and ElementAt on each pass
						// rather than copied once, so the filter's EditableState must not change
						// while the file is being written.
						for (int i = 0; i < customFIRFilter.Taps.EditableState.Count<double>(); i++)
						{
							textWriter.WriteLine("{0}", customFIRFilter.Taps.EditableState.ElementAt<double>(i));
						}
					}
				}
			}
		}

    private void CanImportTaps(object sender, CanExecuteRoutedEventArgs e) {
      // Caps the library at MAX_ALLOWED_IMPORTED_TAPS entries. With no filter shown, m_Wrappers
      // is null and import is disabled.
      e.CanExecute = this.m_Wrappers != null && this.m_Wrappers.Count < MAX_ALLOWED_IMPORTED_TAPS;
    }

    /// <summary>
    /// Export needs a bound filter with at least one tap; an empty tap list disables the command.
    /// </summary>
    private void CanExportTaps(object sender, CanExecuteRoutedEventArgs e) {
      CustomFIRFilter dataContext = this.DataContext as CustomFIRFilter;
      if (dataContext != null && dataContext.Taps != null) {
        e.CanExecute = dataContext.Taps.EditableState.Count<double>() > 0;
      } else {
        e.CanExecute = false;
      }
    }

    /// <summary>
    /// Removing the only remaining entry first resets the filter's taps to the component's default
    /// value. The item is then removed from the local collection before the equalizer's library,
    /// matching the order used by import.
    /// </summary>
    private void OnRemoveSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper selectedItem = this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper;
      CustomFIRFilter dataContext = this.DataContext as CustomFIRFilter;
      if (dataContext == null || selectedItem == null)
        return;
      if (this.m_Wrappers.Count == 1)
      {
        dataContext.Taps.EditableState = dataContext.Taps.StateDetails.Default;
      }
      this.m_Wrappers.Remove(selectedItem);
      CustomFIRSettingsControl.RemoveFromLibrary(((Filter) dataContext).Layer.Equalizer, selectedItem);
    }

    /// <summary>
    /// True only when the list box exists and its selection is a CustomFIRWrapper.
    /// </summary>
    private void CanRemoveSelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
      e.CanExecute = (object) (this.listBoxWrappers != null && this.listBoxWrappers.SelectedItem != null ? this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper : (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper) null) != null;
    }

    /// <summary>
    /// Copies the selected entry's taps into the bound filter through the helper. If nothing is
    /// selected or no filter is bound, it does nothing.
    /// </summary>
    private void OnApplySelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFirWrapper = (object) this.listBoxWrappers != null && this.listBoxWrappers.SelectedItem != null ? this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper : (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper) null;
      if (customFirWrapper == null)
        return;
      CustomFIRFilter dataContext = this.DataContext as CustomFIRFilter;
      if (dataContext == null)
        return;
      CustomFirHelper.TryApplyTaps((ICustomFirFilter) dataContext, customFirWrapper);
    }

    /// <summary>
    /// Applying is blocked while the filter reports IsUpdating, so a new tap set is not pushed
    /// during an update already under way.
    /// </summary>
    private void CanApplySelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
      CustomFIRFilter dataContext = this.DataContext as CustomFIRFilter;
      e.CanExecute = dataContext != null && !dataContext.IsUpdating && this.listBoxWrappers.SelectedItem is DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper;
    }

    /// <summary>
    /// Opens the entry's reference file with the system's handler. Any exception thrown while
    /// opening is discarded, so the command completes without reporting it.
    /// </summary>
    private void OnOpenSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper selectedItem = this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper;
      if (selectedItem == null)
        return;
      try {
        LinkOpener.TryOpenPath(selectedItem.ReferenceFile);
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Enabled only when the selected entry's ReferenceFile is a valid path that exists on disk.
    /// CanRefreshSelectedTaps uses the same test, since both commands read that file.
    /// </summary>
    private void CanOpenSelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFirWrapper = (object) this.listBoxWrappers != null && this.listBoxWrappers.SelectedItem != null ? this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper : (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper) null;
      e.CanExecute = customFirWrapper != null && DalroVio.IO.Path.IsValid(customFirWrapper.ReferenceFile) && File.Exists(customFirWrapper.ReferenceFile);
    }

    /// <summary>
    /// Reloads the selected entry's taps from its reference file through the helper. The bound
    /// filter is passed along with the entry.
    /// </summary>
    private void OnRefreshSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper selectedItem = this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper;
      if (selectedItem == null)
        return;
      CustomFIRFilter dataContext = this.DataContext as CustomFIRFilter;
      if (dataContext == null)
        return;
      CustomFirHelper.TryUpdateWrapperTaps((ICustomFirFilter) dataContext, selectedItem);
    }

    private void CanRefreshSelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
      DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFirWrapper = (object) this.listBoxWrappers != null && this.listBoxWrappers.SelectedItem != null ? this.listBoxWrappers.SelectedItem as DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper : (DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper) null;
      e.CanExecute = customFirWrapper != null && DalroVio.IO.Path.IsValid(customFirWrapper.ReferenceFile) && File.Exists(customFirWrapper.ReferenceFile);
    }

		/// <summary>
		/// Preview events fire before the TextBox handles the click, so clicking inside an item's
		/// text box selects that item's wrapper. The selection-based commands then act on that
		/// wrapper.
		/// </summary>
		private void TextBox_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			this.listBoxWrappers.SelectedItem = ((FrameworkElement)(System.Windows.Controls.TextBox)sender).DataContext;
		}

		/// <summary>
		/// Copies the check box state to every wrapper in the visible collection. A snapshot array
		/// is used so the loop does not enumerate the observable collection while properties
		/// change. CurrentWrapper is not part of Wrappers, so its flag is not changed here.
		/// </summary>
		private void chkMagnitude_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper[] array = this.Wrappers.ToArray<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>();
			System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
			for (int i = 0; i < array.Length; i++)
			{
				DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFIRWrapper = array[i];
				customFIRWrapper.IsMagnitudeVisible = checkBox.IsChecked.Value;
			}
		}

		/// <summary>
		/// Same pattern as chkMagnitude_Checked, applied to phase visibility on each listed
		/// wrapper.
		/// </summary>
		private void chkPhase_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper[] array = this.Wrappers.ToArray<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>();
			System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
			for (int i = 0; i < array.Length; i++)
			{
				DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFIRWrapper = array[i];
				customFIRWrapper.IsPhaseVisible = checkBox.IsChecked.Value;
			}
		}

		/// <summary>
		/// Same pattern again for taps visibility. IsChecked.Value requires the check box to be in
		/// a checked or unchecked state, not the indeterminate null state.
		/// </summary>
		private void chkTaps_Checked(object sender, System.Windows.RoutedEventArgs e)
		{
			DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper[] array = this.Wrappers.ToArray<DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper>();
			System.Windows.Controls.CheckBox checkBox = sender as System.Windows.Controls.CheckBox;
			for (int i = 0; i < array.Length; i++)
			{
				DalroVio.Audio.Common.Equalizers.Filters.CustomFIRWrapper customFIRWrapper = array[i];
				customFIRWrapper.AreTapsVisible = checkBox.IsChecked.Value;
			}
		}
  }
}
