/*
 * A WPF control for editing the custom FIR filter that is set as its DataContext. When the
 * DataContext changes, it disposes the previous live wrapper and builds a RealCustomFIRWrapper
 * that follows the filter's taps and sample rate. It also copies the saved wrappers from the
 * filter's equalizer library into a local list. Routed commands import, remove, apply, open and
 * refresh entries in that list, and import and remove change both the local list and the library.
 * Loading and unloading the control attach and detach the live wrapper's filter subscriptions, and
 * static zoom tables give the plot bounds.
 */
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.Helpers;
using DalroVio.Collections.ObjectModel;
using DalroVio.ComponentModel;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Graphics.Extensions;
using DalroVio.Graphics.Windows;
using DalroVio.IO;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Rect = DalroVio.Graphics.Rect;

namespace DalroVio.Audio.Controls
{
	public partial class CustomFIRSettingsControl : UserControl
	{
		#region Constants

		/// <summary>
		/// CanImportTaps compares this limit with the count of all entries in m_Wrappers, including
		/// entries that came from the library, not only those imported in this session.
		/// </summary>
		private const int MAX_ALLOWED_IMPORTED_TAPS = 100;
		private const double TAPS_MINIMUM_TIME = 0d;

		#endregion Constants

		#region Static Fields

		public static readonly RoutedUICommand ImportTaps = new RoutedUICommand("Import taps", "ImportTaps", typeof(CustomFIRSettingsControl));
		public static readonly RoutedUICommand RemoveSelectedTaps = new RoutedUICommand("Remove selected taps", "RemoveSelectedTaps", typeof(CustomFIRSettingsControl));
		public static readonly RoutedUICommand ApplySelectedTaps = new RoutedUICommand("Apply selected taps", "ApplySelectedTaps", typeof(CustomFIRSettingsControl));
		public static readonly RoutedUICommand OpenSelectedTaps = new RoutedUICommand("Open selected taps file", "OpenSelectedTaps", typeof(CustomFIRSettingsControl));
		public static readonly RoutedUICommand RefreshSelectedTaps = new RoutedUICommand("Refresh selected taps", "RefreshSelectedTaps", typeof(CustomFIRSettingsControl));

		/// <summary>
		/// The taps axis starts at TAPS_MINIMUM_TIME and spans 2048 times the interval
		/// GetSamplingInterval returns for 48 kHz, rounded to four decimals.
		/// </summary>
		private static readonly double m_TapsMaximumTime = TAPS_MINIMUM_TIME + Math.Round(2048d * CustomFIR.GetSamplingInterval(SamplingRate.Sampling_48000), 4);

		/// <summary>
		/// In each Rect, the vertical range runs from Y to Y plus height and matches the label, so
		/// (10, -42, 24990, 48) covers -42 to 6. The horizontal range runs from 10 to 25000.
		/// </summary>
		private static readonly ZoomEntry[] m_MagnitudeZooms = new ZoomEntry[]
		{
			new ZoomEntry("[-24, 24]", new Rect(10, -24, 24990, 48), 1, 6, ""),
			new ZoomEntry("[-20, 20]", new Rect(10, -20, 24990, 40), 1, 5, ""),
			new ZoomEntry("[-12, 12]", new Rect(10, -12, 24990, 24), 1, 3, ""),
			new ZoomEntry("[-42,  6]", new Rect(10, -42, 24990, 48), 1, 6, ""),
			new ZoomEntry("[-60, 60]", new Rect(10, -60, 24990, 120), 3, 5, "")
		};

		private static readonly ZoomEntry[] m_PhaseZooms = new ZoomEntry[]
		{
			new ZoomEntry("[-180, 180]", new Rect(10, -180, 24990, 360), 5.0, 9, ""),
			new ZoomEntry("[-90, 90]", new Rect(10, -90, 24990, 180), 2.5, 9, ""),
			new ZoomEntry("[-45, 45]", new Rect(10, -45, 24990, 90), 1.25, 9, "")
		};

		/// <summary>
		/// Every taps zoom has the same width, the whole time range from TapsMinimumTime to
		/// TapsMaximumTime. Only the vertical range changes, by a factor of ten from one entry to
		/// the next.
		/// </summary>
		private static readonly ZoomEntry[] m_TapsZooms = new ZoomEntry[]
		{
			new ZoomEntry("[-10, 10]", new Rect(0,-10,m_TapsMaximumTime - TAPS_MINIMUM_TIME,20),0.4,5,""),
			new ZoomEntry("[-1, 1]", new Rect(0,-1,m_TapsMaximumTime - TAPS_MINIMUM_TIME,2),0.04,5,""),
			new ZoomEntry("[-0.1, 0.1]", new Rect(0,-0.1,m_TapsMaximumTime - TAPS_MINIMUM_TIME,0.2),0.004,5,""),
			new ZoomEntry("[-0.01, 0.01]", new Rect(0,-0.01,m_TapsMaximumTime - TAPS_MINIMUM_TIME,0.02),0.0004,5,""),
			new ZoomEntry("[-0.001, 0.001]", new Rect(0,-0.001,m_TapsMaximumTime - TAPS_MINIMUM_TIME,0.002),0.00004,5,"")
		};

		/// <summary>
		/// This single empty read-only collection is the default for Wrappers, and it is assigned
		/// again whenever there is no filter to show.
		/// </summary>
		private static readonly SimpleReadOnlyObservableCollection<CustomFIRWrapper> m_EmptyWrappers = new SimpleObservableCollection<CustomFIRWrapper>().AsReadOnlyObservable();

		/// <summary>
		/// These properties are registered read-only, so only this control can set them, through
		/// the private setters that use the keys.
		/// </summary>
		private static readonly DependencyPropertyKey CurrentWrapperPropertyKey = DependencyProperty.RegisterReadOnly("CurrentWrapper", typeof(CustomFIRWrapper), typeof(CustomFIRSettingsControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty CurrentWrapperProperty = CurrentWrapperPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey WrappersPropertyKey = DependencyProperty.RegisterReadOnly("Wrappers", typeof(SimpleReadOnlyObservableCollection<CustomFIRWrapper>), typeof(CustomFIRSettingsControl), new FrameworkPropertyMetadata(m_EmptyWrappers, FrameworkPropertyMetadataOptions.None));
		public static readonly DependencyProperty WrappersProperty = WrappersPropertyKey.DependencyProperty;

		#endregion

		#region Private Fields

		private Random m_Random;
		/// <summary>
		/// This is null when there is no filter. CanImportTaps checks for null before it reads
		/// Count.
		/// </summary>
		private SimpleObservableCollection<CustomFIRWrapper> m_Wrappers;

		#endregion Private Fields

		#region Static Properties

		public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection => m_MagnitudeZooms.AsReadOnly();

		public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection => m_PhaseZooms.AsReadOnly();

		public static ReadOnlyCollection<ZoomEntry> TapsBoundsCollection => m_TapsZooms.AsReadOnly();

		public static double TapsMinimumTime => TAPS_MINIMUM_TIME;

		public static double TapsMaximumTime => m_TapsMaximumTime;

		#endregion Static Properties
	
		#region Public Properties

		public SimpleReadOnlyObservableCollection<CustomFIRWrapper> Wrappers
		{
			get => (SimpleReadOnlyObservableCollection<CustomFIRWrapper>)GetValue(WrappersProperty);
			private set => SetValue(WrappersPropertyKey, value);
		}

		public CustomFIRWrapper CurrentWrapper
		{
			get => (CustomFIRWrapper)GetValue(CurrentWrapperProperty);
			private set => SetValue(CurrentWrapperPropertyKey, value);
		}

		#endregion Public Properties

		#region Constructors

		public CustomFIRSettingsControl()
		{
			InitializeComponent();

			// A fixed seed gives the same color sequence every time.
			m_Random = new Random(0);
			DataContextChanged += OnDataContextChanged;
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		#endregion Constructors

		#region Private Eventhandlers

		/// <summary>
		/// Unsubscribing here stops the filter from calling into the wrapper while the control is
		/// out of the visual tree. OnLoaded subscribes again and resyncs.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			if (CurrentWrapper is RealCustomFIRWrapper cfw)
				cfw.DetachEvents();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (CurrentWrapper is RealCustomFIRWrapper cfw)
				cfw.AttachEvents();
		}

		/// <summary>
		/// The old state is cleared before the new filter is looked at. If the new DataContext is
		/// not a CustomFIRFilter, both lists stay empty and CurrentWrapper stays null.
		/// </summary>
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			m_Wrappers = null;
			Wrappers = m_EmptyWrappers;

			if (CurrentWrapper is IDisposable cfw)
				cfw.Dispose();

			CurrentWrapper = null;

			if (e.NewValue is CustomFIRFilter filter)
				OnCustomFIRFilterChanged(filter);
		}

		private void OnCustomFIRFilterChanged(CustomFIRFilter filter)
		{
			// The generator is reseeded and then moved forward by two colors for each library
			// entry, so the first color TryImportTaps draws comes after those 2×count values. For
			// example, three saved entries skip six colors.
			m_Random = new Random(0);
			var originalCount = filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().Count();

			for (var i = 0; i < originalCount; ++i)
			{
				m_Random.NextColor();
				m_Random.NextColor();
			}

			//* *********Setting current Wrapper**************
			var currentWrapper = new RealCustomFIRWrapper("Current", filter);

			CurrentWrapper = currentWrapper;
			// If the control is not loaded yet, OnLoaded attaches the events later. AttachEvents
			// also copies the filter's present taps and sample rate into the wrapper.
			if (IsLoaded)
				currentWrapper.AttachEvents();
			// m_Wrappers is a separate copy of the library. Any add or remove has to be made in
			// both places, as the import and remove handlers do.
			m_Wrappers = new SimpleObservableCollection<CustomFIRWrapper>(filter.Layer.Equalizer.GetCustomFIRWrappersLibrary().ToList());

			//* *********Open wrappers library**************
			Wrappers = m_Wrappers.AsReadOnlyObservable();
		}

		private void OnImportTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// The handler returns quietly if there is no filter or if TryImportTaps reports
			// failure. Nothing is added to either collection in that case.
			if (!(DataContext is CustomFIRFilter filter) || !CustomFirHelper.TryImportTaps(filter, out var wrapper, m_Random))
				return;

			m_Wrappers.Add(wrapper);
			filter.Layer.Equalizer.AddCustomFIRWrapperToLibrary(wrapper);
		}
	
		private void CanImportTaps(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = m_Wrappers != null && m_Wrappers.Count < MAX_ALLOWED_IMPORTED_TAPS;
	
		/// <summary>
		/// The wrapper is taken out of the local list first. It is removed from the library only if
		/// the DataContext is still a filter.
		/// </summary>
		private void OnRemoveSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper)
			{
				m_Wrappers.Remove(wrapper);

				if (DataContext is CustomFIRFilter filter)
					filter.Layer.Equalizer.RemoveCustomFIRWrapperFromLibrary(wrapper);
			}
		}
	
		private void CanRemoveSelectedTaps(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = listBoxWrappers?.SelectedItem as CustomFIRWrapper != null;

		private void OnApplySelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;

			// Either argument can be null here, and TryApplyTaps receives it unchanged.
			CustomFirHelper.TryApplyTaps(DataContext as CustomFIRFilter, wrapper);
		}
	
		private void CanApplySelectedTaps(object sender, CanExecuteRoutedEventArgs e)
		{
			var filter = DataContext as CustomFIRFilter;
			// Applying is disabled while the filter reports that it is updating, and also when no
			// list item is selected.
			e.CanExecute = filter != null && !filter.IsUpdating && listBoxWrappers.SelectedItem is CustomFIRWrapper;
		}
	
		private void OnOpenSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			if (listBoxWrappers.SelectedItem is CustomFIRWrapper wrapper)
			{
				try
				{
					// Any exception from opening the file is swallowed. The command is offered
					// only when CanOpenSelectedTaps finds the file, but the file can still
					// disappear between that check and this call.
					LinkOpener.TryOpenPath(wrapper.ReferenceFile);
				}
				catch (Exception)
				{ }
			}
		}
	
		private void CanOpenSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
		{
			var wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;
			// The file's existence is checked each time WPF asks whether the command can run, so
			// the button follows changes on disk only when it is queried again.
			e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && System.IO.File.Exists(wrapper.ReferenceFile);
		}

		private void OnRefreshSelectedTapsExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			var wrapper = listBoxWrappers.SelectedItem as CustomFIRWrapper;

			// The filter or the wrapper can be null here, and TryUpdateWrapperTaps receives it
			// unchanged.
			CustomFirHelper.TryUpdateWrapperTaps(DataContext as CustomFIRFilter, wrapper);
		}

		private void CanRefreshSelectedTaps(object sender, CanExecuteRoutedEventArgs e)
		{
			var wrapper = listBoxWrappers != null && listBoxWrappers.SelectedItem != null ? listBoxWrappers.SelectedItem as CustomFIRWrapper : null;
			e.CanExecute = wrapper != null && Path.IsValid(wrapper.ReferenceFile) && System.IO.File.Exists(wrapper.ReferenceFile);
		}

		private void TextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Without this, a click on a text box inside a list row would not change the
			// selection, and the commands would act on the item selected before.
			listBoxWrappers.SelectedItem = ((TextBox)sender).DataContext; // Selecting clicked item in case of inner textbox
		}

		#region Checkboxes Checked/Uchecked

		/// <summary>
		/// The handler writes the check box's current IsChecked value, so one handler serves both
		/// Checked and Unchecked. With no filter it loops over the empty Wrappers collection and
		/// does nothing.
		/// </summary>
		private void chkMagnitude_Checked(object sender, RoutedEventArgs e)
		{
			var chkMagnitude = sender as CheckBox;

			foreach (var wrapper in Wrappers)
				wrapper.IsMagnitudeVisible = chkMagnitude.IsChecked.Value;
		}

		private void chkPhase_Checked(object sender, RoutedEventArgs e)
		{
			var chkPhase = sender as CheckBox;
			foreach (var wrapper in Wrappers)
				wrapper.IsPhaseVisible = chkPhase.IsChecked.Value;
		}

		private void chkTaps_Checked(object sender, RoutedEventArgs e)
		{
			var chkTaps = sender as CheckBox;
			foreach (var wrapper in Wrappers)
				wrapper.AreTapsVisible = chkTaps.IsChecked.Value;
		}
	
		#endregion checkboxes

		#endregion Private Eventhandlers

		#region RealCustomFIRWrapper
	
		/// <summary>
		/// This is the "Current" entry that mirrors the live filter. Whenever the filter's taps or
		/// sample rate report a change to EditableState, it recomputes its own taps.
		/// </summary>
		private class RealCustomFIRWrapper : CustomFIRWrapper, IDisposable
		{
			#region Private Fields

			CustomFIRFilter m_Filter;

			#endregion
			#region Constructors

			/// <summary>
			/// The base class receives a snapshot of the present sample rate and taps. The wrapper
			/// stays static until AttachEvents subscribes to the filter.
			/// </summary>
			public RealCustomFIRWrapper(string name, CustomFIRFilter filter)
			: base(name, filter.SampleRate.EditableState, filter.Taps.EditableState.AsArray())
			{
				if (filter == null)
					throw new ArgumentNullException(nameof(filter));

				m_Filter = filter;

			}

			#endregion Constructors

			#region Public Methods
			
			/// <summary>
			/// OnDataContextChanged calls this through IDisposable before it replaces
			/// CurrentWrapper.
			/// </summary>
			public void Dispose()
			{
				Dispose(disposing: true);
				GC.SuppressFinalize(this);
			}

			#endregion method

			#region Private EventHandlers

			private void OnFilterTapsPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				// Only EditableState changes matter here. The event args are cast to the generic
				// type so that the new taps can be read directly, and they are paired with the
				// filter's present sample rate.
				if (e.PropertyName.Equals("EditableState"))
				{
					var x = (PropertyChangedEventArgs<IEnumerable<double>>)e;
					UpdateTaps(m_Filter.SampleRate.EditableState, x.NewValue.AsArray());
				}
			}
		
			private void OnSampleRatePropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName.Equals("EditableState"))
				{
					// When the sample rate changes, the wrapper is rebuilt with the new rate and
					// the filter's present taps.
					var x = (PropertyChangedEventArgs<SamplingRate>)e;
					UpdateTaps(x.NewValue, m_Filter.Taps.EditableState.ToArray());
				}
			}

			public void DetachEvents()
			{
				m_Filter.SampleRate.PropertyChanged -= OnSampleRatePropertyChanged;
				m_Filter.Taps.PropertyChanged -= OnFilterTapsPropertyChanged;
			}

			/// <summary>
			/// Removing the handlers first means that repeated Loaded events never subscribe twice,
			/// because removing a handler that is not attached has no effect. The UpdateTaps call
			/// afterwards picks up any changes made while the events were detached.
			/// </summary>
			public void AttachEvents()
			{
				m_Filter.SampleRate.PropertyChanged -= OnSampleRatePropertyChanged;
				m_Filter.Taps.PropertyChanged -= OnFilterTapsPropertyChanged;

				m_Filter.SampleRate.PropertyChanged += OnSampleRatePropertyChanged;
				m_Filter.Taps.PropertyChanged += OnFilterTapsPropertyChanged;

				UpdateTaps(m_Filter.SampleRate.EditableState, m_Filter.Taps.EditableState.ToArray());
			}

			#endregion Private EventHandlers

			#region Dispose

			/// <summary>
			/// Only the disposing path touches the filter. The finalizer passes false, so it does
			/// not reach into other managed objects.
			/// </summary>
			private void Dispose(bool disposing)
			{
				if (disposing)
				{
					DetachEvents();
					m_Filter = null;
				}
			}

			~RealCustomFIRWrapper()
			{
				Dispose(disposing: false);
			}

			#endregion dispose
		}

		#endregion RealCustomFIRWrapper
	}
}
