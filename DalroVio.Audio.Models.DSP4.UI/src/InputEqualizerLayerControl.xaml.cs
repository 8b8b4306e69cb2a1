/*
 * A WPF user control edits the input-equalizer layer bound as its DataContext. It keeps its own
 * observable mirror of the layer's filters and exposes it read-only through the Filters dependency
 * property. The mirror is rebuilt whenever the DataContext changes and is then kept current from
 * the layer's CollectionChanged events, marshalled onto the UI thread. Routed-command handlers
 * add, remove, enable and disable filters and switch the layer between graphical and locked modes.
 * The constructor wires drag-and-drop advisors and chart tooltips, and clicking a ruler opens a
 * range settings dialog.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls;
using DalroVio.Controls.DragDrop;
using DalroVio.Controls.Charting;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Armonia.Common.Localization;
using System.Windows.Controls;
using InputEqualizerEditableLayer = DalroVio.Audio.Models.DSP4.InputEqualizer.InputEqualizerEditableLayer;
using Filter = DalroVio.Audio.Models.Equalizers.Filter;

namespace DalroVio.Audio.Models.DSP4.UI
{
	/// <summary>
	/// Interaction logic for InputEqualizerLayerControl.xaml
	/// </summary>
	public partial class InputEqualizerLayerControl : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// These three counts are passed unchanged to RangeSettingsViewModel in OnRulerBarClicked,
		/// next to the magnitude and phase bounds.
		/// </summary>
		private const int IEQ_SPACES = 8;
		private const int IEQ_MAG_SPACES = 6;
		private const int IEQ_PHASE_SPACES = 9;

		/// <summary>
		/// Read-only dependency property assigned only in OnDataContextChanged: a new collection
		/// when a DSP4 layer is bound, otherwise the shared empty instance.
		/// </summary>
		public SimpleReadOnlyObservableCollection<EqualizerWrapper> OtherEqualizersCollection
		{
			get { return (SimpleReadOnlyObservableCollection<EqualizerWrapper>) GetValue(OtherEqualizersCollectionProperty); }
			private set { SetValue(OtherEqualizersCollectionPropertyKey, value); }
		}

		/// <summary>
		/// Shared empty instance used both as the property's default metadata value and whenever
		/// the DataContext is not a DSP4InputEqualizerEditableLayer.
		/// </summary>
		static readonly SimpleReadOnlyObservableCollection<EqualizerWrapper> m_EqualizersEmptyCollection = new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();
		static readonly DependencyPropertyKey OtherEqualizersCollectionPropertyKey = DependencyProperty.RegisterReadOnly("OtherEqualizersCollection", typeof (SimpleReadOnlyObservableCollection<EqualizerWrapper>), typeof (InputEqualizerLayerControl), new UIPropertyMetadata(m_EqualizersEmptyCollection)); 
		public static readonly DependencyProperty OtherEqualizersCollectionProperty = OtherEqualizersCollectionPropertyKey.DependencyProperty;

		/// <summary>
		/// Writable mirror behind Filters. It is replaced, not cleared, on each DataContext change,
		/// so Filters must be reassigned after every replacement.
		/// </summary>
		SimpleObservableCollection<Filter> m_Filters;
		public SimpleReadOnlyObservableCollection<Filter> Filters
		{
			get { return (SimpleReadOnlyObservableCollection<Filter>)GetValue(FiltersProperty); }
			private set { SetValue(FiltersPropertyKey, value); }
		}

		/// <summary>
		/// AffectsRender makes each assignment of Filters invalidate this control's rendering.
		/// </summary>
		private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly("Filters", typeof(SimpleReadOnlyObservableCollection<Filter>), typeof(InputEqualizerLayerControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
		/// <summary>Identifies the read-only <see cref="InputEqualizerLayerControl.Filters"/> dependency property.</summary>
		public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

		public InputEqualizerLayerControl()
		{
			// Filters is set before InitializeComponent, so bindings created while the XAML loads
			// read this control's mirror rather than the static empty default.
			m_Filters = new SimpleObservableCollection<Filter>();
			this.Filters = m_Filters.AsReadOnlyObservable();

			InitializeComponent();

			// Drags start from gridContainer, while a single drop advisor is shared by the
			// background grid, the magnitude plot and the tooltip.
			var dragAdvisor = new InputEqualizerFilterDragAdvisor(this.gridContainer);
			var dropAdvisor = new InputEqualizerFilterDropAdvisor(this.gridContainer);

			DragDropManager.SetDragSourceAdvisor(gridContainer, dragAdvisor);
			DragDropManager.SetDropTargetAdvisor(gridBackground, dropAdvisor);
			DragDropManager.SetDropTargetAdvisor(plotBoxEditableMagnitude, dropAdvisor);

            DataContextChanged += OnDataContextChanged;

			// Each ruler gets a tooltip format whose {{X}} or {{Y}} placeholder is filled from the
			// chart position.
			ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", 0);
			ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
			ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", 0);

			DragDropManager.SetDropTargetAdvisor(ChartInfoTooltip, dropAdvisor);
        }

        /// <summary>
        /// Only a DSP4InputEqualizerEditableLayer is subscribed to. Any other DataContext,
        /// including null, leaves an empty mirror and the shared empty equalizer collection.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			DSP4InputEqualizerEditableLayer oldLayer = e.OldValue as DSP4InputEqualizerEditableLayer;
			if (oldLayer != null)
				oldLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;

			DSP4InputEqualizerEditableLayer newLayer = e.NewValue as DSP4InputEqualizerEditableLayer;
			m_Filters = new SimpleObservableCollection<Filter>();

            if (newLayer != null)
			{
				SimpleObservableCollection < EqualizerWrapper > equalizersCollection = new SimpleObservableCollection<EqualizerWrapper>();

				// The current filters seed the mirror, and later changes arrive through
				// OnFiltersCollectionChanged.
				m_Filters.AddRange(newLayer.Filters.Cast<Filter>());
				newLayer.Filters.CollectionChanged += OnFiltersCollectionChanged;

				OtherEqualizersCollection = equalizersCollection.AsReadOnlyObservable();
			}
			else
				OtherEqualizersCollection = m_EqualizersEmptyCollection;

			// Reassigned because m_Filters now refers to a new collection.
			this.Filters = m_Filters.AsReadOnlyObservable();
		}

		/// <summary>
		/// Add, Remove, Replace and Move are applied by removing OldItems and then appending
		/// NewItems, so positions are not kept. For example, replacing the filter at index 0 puts
		/// the new filter at the end of the mirror.
		/// </summary>
		private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Action action = () =>
			{
				// Reset carries no item lists, so the mirror is cleared and refilled.
				if (e.Action != NotifyCollectionChangedAction.Reset)
				{
					if (e.OldItems != null)
						foreach (Filter filter in e.OldItems)
							m_Filters.Remove(filter);

					if (e.NewItems != null)
						foreach (Filter filter in e.NewItems)
							m_Filters.Add(filter);
				}
				else
				{
					m_Filters.Clear();
					m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<Filter>());
				}
			};

			// Changes raised off the UI thread are queued with BeginInvoke and may apply later. On
			// Reset, sender is enumerated when the action runs, not when the event fired.
			if (Thread.CurrentThread != Dispatcher.Thread)
				Dispatcher.BeginInvoke(action);
			else
				action();
		}

		/// <summary>
		/// point.Y is ignored. Only the X coordinate places the filter returned by layer.Add, and
		/// nothing happens if Add returns null.
		/// </summary>
		public void AddFilter(DualRaisedCosineShelfType type, Point point)
		{
			if (DataContext is DSP4InputEqualizerEditableLayer layer)
			{
				var filter = layer.Add(type);
				if (filter != null)
				{
					// A non-band or single-frequency type uses only FrequencyA, which goes
					// straight to the clicked frequency.
					if (!filter.Type.EditableState.HasFlag(DualRaisedCosineShelfType.IsBand) || filter.Type.EditableState.HasFlag(DualRaisedCosineShelfType.IsSingleFrequency))
						filter.FrequencyA.EditableState = point.X;
					else
					{
						// A band straddles the click by half its slope value in decades. For
						// example, with X=1000, SlopeA=1 and SlopeAPositive unset, the sign is -1
						// and FrequencyA=1000*10^-0.5≈316. With SlopeB=1 and SlopeBNegative unset,
						// the sign is +1 and FrequencyB≈3162.
						double slopeASign = filter.Type.EditableState.HasFlag(DualRaisedCosineShelfType.SlopeAPositive) ? 1 : -1;
						double slopeBSign = filter.Type.EditableState.HasFlag(DualRaisedCosineShelfType.SlopeBNegative) ? -1 : 1;
						filter.FrequencyA.EditableState = point.X * Math.Pow(10d, filter.SlopeA.EditableState * 0.5 * slopeASign);
						filter.FrequencyB.EditableState = point.X * Math.Pow(10d, filter.SlopeB.EditableState * 0.5 * slopeBSign);
					}

					// Background priority runs the selection after Normal-priority work already
					// queued, including a mirror update posted by OnFiltersCollectionChanged, so
					// the plot already holds the new filter.
					Dispatcher.BeginInvoke(
						new ThreadStart(() => plotBoxEditableMagnitude.SelectedItem = filter),
						System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// Enabled only for an unlocked layer when the element that raised the command has a
        /// DSP4DualRaisedCosineShelfFilter as its DataContext.
        /// </summary>
        private void RemoveFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (DataContext is DSP4InputEqualizerEditableLayer layer && layer.Mode.EditableState != LayerMode.Locked)
				if (e.OriginalSource is FrameworkElement source)
				{
					e.CanExecute = source.DataContext is DSP4DualRaisedCosineShelfFilter;
                    return;
				}

			e.CanExecute = false;
			e.Handled = true;
		}

		private void RemoveFilter_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			// The originating element's DataContext identifies which filter to remove. The as-cast
			// yields null for any other type, a case CanExecute rules out.
			DSP4DualRaisedCosineShelfFilter filter = ((FrameworkElement)e.OriginalSource).DataContext as DSP4DualRaisedCosineShelfFilter;
			((DSP4InputEqualizerEditableLayer)DataContext).Remove(filter);
			e.Handled = true;
		}

		private void RemoveAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Requires an unlocked layer holding at least one filter.
			if (DataContext is InputEqualizerEditableLayer layer && layer.Mode.EditableState != LayerMode.Locked && layer.Filters.Count() > 0)
			{
				e.CanExecute = true;
				e.Handled = true;
				return;
			}

			e.CanExecute = false;
			e.Handled = true;
		}

		private void RemoveAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			InputEqualizerEditableLayer layer = (InputEqualizerEditableLayer)DataContext;

			// The loop walks a snapshot, so removals made by layer.Remove do not alter the
			// sequence being iterated.
			foreach (DualRaisedCosineShelfFilter shelfFilter in layer.Filters.ToArray())
				layer.Remove(shelfFilter);
			e.Handled = true;
		}

		private void RemoveAllFiltersButThis_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (DataContext is InputEqualizerEditableLayer layer && layer.Mode.EditableState != LayerMode.Locked)
				if (e.OriginalSource is FrameworkElement source)
				{
					e.CanExecute = source.DataContext is DualRaisedCosineShelfFilter;
					e.Handled = true;
					return;
				}

			e.CanExecute = false;
			e.Handled = true;
		}

		private void RemoveAllFiltersButThis_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The clicked filter is kept, and every other filter, compared with !=, is removed.
			DualRaisedCosineShelfFilter filter = ((FrameworkElement)e.OriginalSource).DataContext as DualRaisedCosineShelfFilter;
			InputEqualizerEditableLayer layer = (InputEqualizerEditableLayer)DataContext;

			foreach (DualRaisedCosineShelfFilter shelfFilter in layer.Filters.ToArray())
				if (shelfFilter != filter)
					layer.Remove(shelfFilter);
			e.Handled = true;
		}

		private void DisableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// With no layer the null-conditional gives null, and null > 0 is false, so the command
			// is disabled. The layer's mode is not checked here.
			e.CanExecute = (DataContext as InputEqualizerEditableLayer)?.Filters.Count() > 0;
			e.Handled = true;
		}

		private void DisableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			foreach (DualRaisedCosineShelfFilter filter in ((InputEqualizerEditableLayer)DataContext).Filters.ToArray())
			{
				// Filters stay in the layer, and only their Enable state is cleared.
				filter.Enable.EditableState = false;
			}

			e.Handled = true;
		}

		private void EnableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (DataContext as InputEqualizerEditableLayer)?.Filters.Count() > 0;
			e.Handled = true;
		}
		private void EnableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			foreach (DualRaisedCosineShelfFilter filter in ((InputEqualizerEditableLayer)DataContext).Filters.ToArray())
			{
				filter.Enable.EditableState = true;
			}
			e.Handled = true;
		}

		private void SwitchInputEQLayerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			var inputEqualizerLayer = (DataContext as InputEqualizerEditableLayer);
			// A locked layer can switch only when CanBeGraphical reports true, while any other
			// mode may always switch.
			bool canSwitchMode = (inputEqualizerLayer != null) &&
				((inputEqualizerLayer.Mode.EditableState != LayerMode.Locked) ||
					 inputEqualizerLayer.CanBeGraphical()
					);

			e.CanExecute = canSwitchMode;
			e.Handled = true;
		}

		private void SwitchInputEQLayerMode_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var inputEqualizerLayer = (InputEqualizerEditableLayer)DataContext;

			// This is a toggle: Graphical becomes Locked, and every other mode becomes Graphical.
			LayerMode newMode = inputEqualizerLayer.Mode.EditableState == LayerMode.Graphical ?
				LayerMode.Locked :
				LayerMode.Graphical;

			// Confirmation is asked only when leaving Locked or when filters exist. For example,
			// an empty graphical layer locks without a prompt, and answering No leaves the mode
			// unchanged.
			if (inputEqualizerLayer.Mode.EditableState == LayerMode.Locked || inputEqualizerLayer.Filters.Count() > 0)
				if (MessageBox.Show(LocalizationManager.GetResource<string>(TextKeysAudioModels.ConfirmSwitchLayerMode), LocalizationManager.GetResource<string>(TextKeysAudioModels.SwitchLayerModeQuestion),
					MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Armonia.Common.Localization.Helper.GetMessageBoxOptions()) == MessageBoxResult.No)
				{
					return;
				}

			inputEqualizerLayer.SetMode(newMode);
		}


		private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
		{
			// The nearest BaseEqualizerControl ancestor supplies the current bounds, and with no
			// such ancestor the click does nothing.
			BaseEqualizerControl equalizerControl = VisualTreeHelper.FindParent<BaseEqualizerControl>(this, null, -1);
			if (equalizerControl == null)
				return;

			var windowManagerEx = IoC.Get<IWindowManagerEx>();

			// The dialog's view model starts from the ancestor's current magnitude and phase
			// bounds.
			var settingsViewModel = new RangeSettingsViewModel(equalizerControl.MagnitudeBounds, equalizerControl.PhaseBounds, IEQ_SPACES, IEQ_MAG_SPACES, IEQ_PHASE_SPACES, true);

			// The window manager is resolved from the IoC container, and the dialog is shown with
			// this control passed as the owner argument.
			windowManagerEx.ShowViewFromViewModel(this, settingsViewModel, null, null, true);
		}
	}
}
