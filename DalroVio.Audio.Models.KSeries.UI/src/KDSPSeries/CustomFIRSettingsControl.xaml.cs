/*
 * Hosts the settings view for a custom FIR filter and tracks the filter supplied as DataContext.
 * When that context changes, the control builds a live wrapper over the filter's own taps and a
 * list of saved wrappers copied from the equalizer's library. Routed commands then import, export,
 * remove, apply, open and refresh entries, and import and remove update the local list and the
 * library together. Both wrapper sources are exposed through read-only dependency properties, and
 * the static zoom tables supply axis ranges for the magnitude, phase and taps charts. The live
 * wrapper subscribes to the filter's events and is disposed whenever the context changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Charting;
using DalroVio.Entities.Components.Base;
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

namespace DalroVio.Audio.Models.KDSPSeries {
	/// <summary>
	/// Interaction logic for CustomFIRSettingsControl.xaml
	/// </summary>
	public partial class CustomFIRSettingsControl : UserControl {

		#region Constants

		const string CUSTOM_FIR_WRAPPER_FILTER_EXP = "CSV file|*.csv";

		/// <summary>
		/// Caps the number of entries in the wrapper list, not the taps per file. CanImportTaps
		/// disables import once the list holds 100 wrappers, counting those loaded from the
		/// library.
		/// </summary>
		private const int MAX_ALLOWED_IMPORTED_TAPS = 100;

		private const double TAPS_MINIMUM_TIME = 0;



        #endregion

        #region Private Variables

		/// <summary>
		/// Color source passed to CustomFirHelper.TryImportTaps. It is reseeded with 0 whenever a
		/// new filter arrives, so the draws repeat for the same library.
		/// </summary>
		private Random m_Random;

		/// <summary>
		/// Mutable list behind Wrappers. It is null while no CustomFIRFilter is the DataContext,
		/// and that null keeps import disabled.
		/// </summary>
		private SimpleObservableCollection<CustomFIRWrapper> m_Wrappers;

        #endregion

        #region Static Variables


        /// <summary>
        /// Right edge of the taps chart: 384 sampling intervals at 48 kHz, rounded to four decimals
        /// and offset by the zero minimum. For example, an interval of 1/48000 gives 0.008.
        /// </summary>
        private static readonly double m_TapsMaximumTime = TAPS_MINIMUM_TIME + Math.Round(384
			* CustomFIR.GetSamplingInterval(SamplingRate.Fs48000Hz), 4);



		/// <summary>
		/// Each Rect is x, y, width, height, so the first entry covers x from 10 to 25000 and y
		/// from -24 to 24. The label repeats the y range, and [-42, 6] is the only range not
		/// centred on zero.
		/// </summary>
		private static readonly ZoomEntry[] m_MagnitudeZooms = new ZoomEntry[5] {
			new ZoomEntry("[-24, 24]", new Rect(10, -24, 24990, 48), 1, 6),
			new ZoomEntry("[-20, 20]", new Rect(10, -20, 24990, 40), 1, 5),
			new ZoomEntry("[-12, 12]", new Rect(10, -12, 24990, 24), 1, 3),
			new ZoomEntry("[-42,  6]", new Rect(10, -42, 24990, 48), 1, 6),
			new ZoomEntry("[-60, 60]", new Rect(10, -60, 24990, 120), 3, 5)
		};

		private static readonly ZoomEntry[] m_PhaseZooms = new ZoomEntry[3] {
			new ZoomEntry("[-180, 180]", new Rect(10, -180, 24990, 360), 5, 9),
			new ZoomEntry("[-90, 90]", new Rect(10, -90, 24990, 180), 2.5, 9),
			new ZoomEntry("[-45, 45]", new Rect(10, -45, 24990, 90), 1.25, 9)
		};

		/// <summary>
		/// The width is the full taps time span, so every zoom shows x from 0 to TapsMaximumTime
		/// and only narrows the y range by factors of ten.
		/// </summary>
		private static readonly ZoomEntry[] m_TapsZooms = new ZoomEntry[5] {
			new ZoomEntry("[-10, 10]", new Rect(0, -10, m_TapsMaximumTime - 0, 20), 0.4, 5),
			new ZoomEntry("[-1, 1]", new Rect(0, -1, m_TapsMaximumTime - 0, 2), 0.04, 5),
			new ZoomEntry("[-0.1, 0.1]", new Rect(0, -0.1, m_TapsMaximumTime - 0, 0.2), 0.004, 5),
			new ZoomEntry("[-0.01, 0.01]", new Rect(0, -0.01, m_TapsMaximumTime - 0, 0.02), 0.0004, 5),
			new ZoomEntry("[-0.001, 0.001]", new Rect(0, -0.001, m_TapsMaximumTime - 0, 0.002), 0.00004, 5)
		};


		/// <summary>
		/// Shared empty list used as the Wrappers default and whenever no filter is bound, so
		/// bindings never receive null from this control.
		/// </summary>
		private static readonly SimpleReadOnlyObservableCollection<CustomFIRWrapper> m_EmptyWrappers = new SimpleObservableCollection<CustomFIRWrapper>().AsReadOnlyObservable();

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Only this control can set the value, through the key. AffectsRender makes assigning a
        /// new live wrapper trigger a re-render.
        /// </summary>
        private static readonly DependencyPropertyKey CurrentWrapperPropertyKey = DependencyProperty.RegisterReadOnly("CurrentWrapper", typeof(CustomFIRWrapper), typeof(CustomFIRSettingsControl),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty CurrentWrapperProperty = CurrentWrapperPropertyKey.DependencyProperty;



		private static readonly DependencyPropertyKey WrappersPropertyKey = DependencyProperty.RegisterReadOnly("Wrappers", typeof(SimpleReadOnlyObservableCollection<CustomFIRWrapper>),
			typeof(CustomFIRSettingsControl), new FrameworkPropertyMetadata(m_EmptyWrappers));

		public static readonly DependencyProperty WrappersProperty = WrappersPropertyKey.DependencyProperty;

        #endregion

        #region Public properties

        /// <summary>
        /// Each access wraps the static array in a new read-only view, so callers cannot replace
        /// zoom entries.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection => m_MagnitudeZooms.AsReadOnly();

		public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection => m_PhaseZooms.AsReadOnly();

		public static ReadOnlyCollection<ZoomEntry> TapsBoundsCollection => m_TapsZooms.AsReadOnly();


		public static double TapsMinimumTime => TAPS_MINIMUM_TIME;

		public static double TapsMaximumTime => m_TapsMaximumTime;


		public SimpleReadOnlyObservableCollection<CustomFIRWrapper> Wrappers {
			get => (SimpleReadOnlyObservableCollection<CustomFIRWrapper>)GetValue(WrappersProperty);
			private set => SetValue(WrappersPropertyKey, value);
		}

		public CustomFIRWrapper CurrentWrapper {
			get => (CustomFIRWrapper)GetValue(CurrentWrapperProperty);
			private set => SetValue(CurrentWrapperPropertyKey, value);
		}

        #endregion

        #region Routed Commands



        public static readonly RoutedUICommand ImportTaps = new RoutedUICommand("Import taps", "ImportTaps", typeof(CustomFIRSettingsControl));

		public static readonly RoutedUICommand ExportTaps = new RoutedUICommand("Export taps", "ExportTaps", typeof(CustomFIRSettingsControl));

		public static readonly RoutedUICommand RemoveSelectedTaps = new RoutedUICommand("Remove selected taps", "RemoveSelectedTaps", typeof(CustomFIRSettingsControl));

		public static readonly RoutedUICommand ApplySelectedTaps = new RoutedUICommand("Apply selected taps", "ApplySelectedTaps", typeof(CustomFIRSettingsControl));

		public static readonly RoutedUICommand OpenSelectedTaps = new RoutedUICommand("Open selected taps file", "OpenSelectedTaps", typeof(CustomFIRSettingsControl));

		public static readonly RoutedUICommand RefreshSelectedTaps = new RoutedUICommand("Refresh selected taps", "RefreshSelectedTaps", typeof(CustomFIRSettingsControl));

        #endregion

        #region Constructor

        public CustomFIRSettingsControl() {
			InitializeComponent();

			// Seeded here only so the field is usable before binding. OnCustomFIRFilterChanged
			// reseeds it for each bound filter.
			m_Random = new Random(0);

			base.DataContextChanged += OnDataContextChanged;
		}

        #endregion

        #region Routed Events Handlers

        /// <summary>
        /// A CustomFIRFilter context rebuilds both wrapper sources. Any other value, null included,
        /// resets to the empty list and disposes the live wrapper so it stops listening to the old
        /// filter.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (e.NewValue is CustomFIRFilter filter) {
				OnCustomFIRFilterChanged(filter);
			}
			else {
				m_Wrappers = null;
				Wrappers = m_EmptyWrappers;

				if (CurrentWrapper is IDisposable i_Disposable)
					i_Disposable.Dispose();

				CurrentWrapper = null;
			}
		}



		private void OnCustomFIRFilterChanged(CustomFIRFilter filter) {
			m_Random = new Random(0);

			var count = ((KDSPOutputEqualizer)filter.Layer.Equalizer).GetCustomFIRWrappersLibrary().Count();

			// Skips two color draws per library entry so the sequence resumes past them. With
			// three saved wrappers, six draws are consumed before any import.
			for (int i = 0; i < count; i++) {
				m_Random.NextColor();
				m_Random.NextColor();
			}

			// The old live wrapper must be disposed before it is replaced; otherwise its handlers
			// stay attached to the previous filter's SampleRate and Taps.
			if (CurrentWrapper is IDisposable previousDisposable)
				previousDisposable.Dispose();

			var currentWrapper = new RealCustomFIRWrapper("Current", filter);

			CurrentWrapper = currentWrapper;

			// The library contents are copied into a new list, so later additions and removals
			// must go to both m_Wrappers and the library.
			m_Wrappers = new SimpleObservableCollection<CustomFIRWrapper>(((KDSPOutputEqualizer)filter.Layer.Equalizer).GetCustomFIRWrappersLibrary().ToList());
			Wrappers = m_Wrappers.AsReadOnlyObservable();
		}

		/// <summary>
		/// A successful import is added to the visible list and to the equalizer's library. When
		/// TryImportTaps returns false, neither changes.
		/// </summary>
		private void OnImportTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if (base.DataContext is CustomFIRFilter filter) {
				if (CustomFirHelper.TryImportTaps(filter, out var wrapper, m_Random)) {
					m_Wrappers.Add(wrapper);

					((KDSPOutputEqualizer)filter.Layer.Equalizer).AddCustomFIRWrapperToLibrary(wrapper);
				}
			}
		}

		/// <summary>
		/// Writes a header line with the sample rate, then one tap per line. File.CreateText
		/// replaces any existing file at the chosen path, and a cancelled dialog writes nothing.
		/// </summary>
		private void OnExportTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if (DataContext is CustomFIRFilter filter) {
				var result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.SaveFile) {
					Filter = CUSTOM_FIR_WRAPPER_FILTER_EXP
				});

				if (!result.WasCanceled) {
					using (var writer = File.CreateText(result.SelectedPath)) {
						writer.WriteLine("Taps - Sample Rate:{0}", filter.SampleRate.EditableState.ToString());

						for (int i = 0; i < filter.Taps.EditableState.Count(); i++) {
							writer.WriteLine("{0}", filter.Taps.EditableState.ElementAt(i));
						}
					}
				}
			}
		}


		private void CanImportTaps(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = m_Wrappers != null && m_Wrappers.Count < MAX_ALLOWED_IMPORTED_TAPS;

		/// <summary>
		/// Export needs a bound filter with a non-null taps component whose state holds at least
		/// one value.
		/// </summary>
		private void CanExportTaps(object sender, CanExecuteRoutedEventArgs e) {
			if (DataContext is CustomFIRFilter customFIRFilter && customFIRFilter.Taps != null) {
				e.CanExecute = customFIRFilter.Taps.EditableState.Count() > 0;
			}
			else {
				e.CanExecute = false;
			}
		}



		/// <summary>
		/// Removes the selection from the visible list and, when a filter is bound, from the
		/// equalizer's library as well.
		/// </summary>
		private void OnRemoveSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper) {
				m_Wrappers.Remove(wrapper);

				if (DataContext is CustomFIRFilter customFIRFilter)
					((KDSPOutputEqualizer)customFIRFilter.Layer.Equalizer).RemoveCustomFIRWrapperFromLibrary(wrapper);
			}
		}

		private void CanRemoveSelectedTaps(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = (listBoxWrappers?.SelectedItem as CustomFIRWrapper) != null;



		/// <summary>
		/// Copies the selected wrapper's taps into the bound filter through CustomFirHelper. The
		/// boolean result is not used.
		/// </summary>
		private void OnApplySelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if ((listBoxWrappers?.SelectedItem as CustomFIRWrapper) is CustomFIRWrapper wrapper) {
				if (DataContext is CustomFIRFilter filter) {
					CustomFirHelper.TryApplyTaps(filter, wrapper);
				}
			}
		}

		/// <summary>
		/// Apply is blocked while the filter reports IsUpdating. With no filter bound, CanExecute
		/// is left unset.
		/// </summary>
		private void CanApplySelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
			if (DataContext is CustomFIRFilter filter) {
				e.CanExecute = filter.IsUpdating == false && listBoxWrappers.SelectedItem is CustomFIRWrapper;
			}
		}



		/// <summary>
		/// Opens the wrapper's reference file. Any exception from LinkOpener is discarded, so a
		/// failed open has no visible effect.
		/// </summary>
		private void OnOpenSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if ((listBoxWrappers?.SelectedItem as CustomFIRWrapper) is CustomFIRWrapper wrapper) {
				try {
					LinkOpener.TryOpenPath(wrapper.ReferenceFile);
				}
				catch (Exception) {}
			}
		}

		/// <summary>
		/// Enabled only when a wrapper is selected and its ReferenceFile is a valid path to an
		/// existing file. The refresh command applies the same test.
		/// </summary>
		private void CanOpenSelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
			var wrapper = (listBoxWrappers?.SelectedItem as CustomFIRWrapper);

			e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && File.Exists(wrapper.ReferenceFile);
		}



		/// <summary>
		/// Rereads the selected wrapper's taps through CustomFirHelper for the bound filter.
		/// </summary>
		private void OnRefreshSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e) {
			if ((listBoxWrappers?.SelectedItem as CustomFIRWrapper) is CustomFIRWrapper wrapper) {
				if (base.DataContext is CustomFIRFilter filter) {
					CustomFirHelper.TryUpdateWrapperTaps(filter, wrapper);
				}
			}
		}

		private void CanRefreshSelectedTaps(object sender, CanExecuteRoutedEventArgs e) {
			var wrapper = (listBoxWrappers?.SelectedItem as CustomFIRWrapper);

			e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && File.Exists(wrapper.ReferenceFile);
		}



		/// <summary>
		/// Clicking a text box inside a list item selects that item first, so the selection-based
		/// commands act on the row being edited.
		/// </summary>
		private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			listBoxWrappers.SelectedItem = ((TextBox)sender).DataContext;
		}


		/// <summary>
		/// Pushes the checkbox state to every saved wrapper. CurrentWrapper is not part of Wrappers
		/// and keeps its own flag. The phase and taps handlers below follow the same pattern.
		/// </summary>
		private void chkMagnitude_Checked(object sender, RoutedEventArgs e) {
			var checkbox = (sender as CheckBox);

			foreach (var wrapper in Wrappers) {
				wrapper.IsMagnitudeVisible = checkbox.IsChecked.Value;
			}
		}

		private void chkPhase_Checked(object sender, RoutedEventArgs e) {
			var checkbox = (sender as CheckBox);

			foreach (var wrapper in Wrappers) {
				wrapper.IsPhaseVisible = checkbox.IsChecked.Value;
			}
		}

		private void chkTaps_Checked(object sender, RoutedEventArgs e) {
			var checkbox = (sender as CheckBox);

			foreach (var wrapper in Wrappers) {
				wrapper.AreTapsVisible = checkbox.IsChecked.Value;
			}
		}

		#endregion

		#region Auxiliary Classes

		/// <summary>
		/// Mirrors a live filter: it starts from the filter's current sample rate and taps and
		/// calls UpdateTaps again whenever either one changes. It holds event subscriptions on the
		/// filter, so its owner must dispose it.
		/// </summary>
		private class RealCustomFIRWrapper : CustomFIRWrapper, IDisposable {
			private CustomFIRFilter m_Filter;



			public RealCustomFIRWrapper(string name, CustomFIRFilter filter) :
				base(name, filter.SampleRate.EditableState, filter.Taps.EditableState.AsArray()) {
				if (filter == null)
					throw new ArgumentNullException("filter");

				m_Filter = filter; ;

				m_Filter.SampleRate.PropertyChanged += OnSampleRatePropertyChanged;
				m_Filter.Taps.PropertyChanged += OnFilterTapsPropertyChanged;
			}



			public void Dispose() {
				Dispose(true);
				GC.SuppressFinalize(this);
			}



			private void OnFilterTapsPropertyChanged(object sender, PropertyChangedEventArgs e) {
				// Only EditableState changes are handled. The event args carry the new taps, and
				// the sample rate is read from the filter that owns the sender, so both values
				// come from the same filter.
				if (e.PropertyName.Equals(nameof(IEditableComponent<IEnumerable<double>>.EditableState))) {
					var coefficientsChangedEventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<IEnumerable<double>>)e;
					var changedFilter = (CustomFIRFilter)((IEditableComponent<IEnumerable<double>>)sender).Container;

					base.UpdateTaps(changedFilter.SampleRate.EditableState, coefficientsChangedEventArgs.NewValue.AsArray());
				}
			}

			private void OnSampleRatePropertyChanged(object sender, PropertyChangedEventArgs e) {
				// Mirrors the taps handler: the new rate comes from the event args, and the taps
				// are read from the owning filter.
				if (e.PropertyName.Equals(nameof(IEditableComponent<SamplingRate>.EditableState))) {
					var sampleRateChangedEventArgs = (DalroVio.ComponentModel.PropertyChangedEventArgs<SamplingRate>)e;
					var changedFilter = (CustomFIRFilter)((IEditableComponent<SamplingRate>)sender).Container;

					base.UpdateTaps(sampleRateChangedEventArgs.NewValue, changedFilter.Taps.EditableState.ToArray());
				}
			}



			/// <summary>
			/// Detaching the handlers and clearing m_Filter happen only on the disposing path; the
			/// finalizer's call does nothing.
			/// </summary>
			private void Dispose(bool disposing) {
				if (disposing) {
					m_Filter.SampleRate.PropertyChanged -= OnSampleRatePropertyChanged;
					m_Filter.Taps.PropertyChanged -= OnFilterTapsPropertyChanged;
					m_Filter = null;
				}
			}

			~RealCustomFIRWrapper() {
				Dispose(false);
			}
		}

        #endregion
    }
}
