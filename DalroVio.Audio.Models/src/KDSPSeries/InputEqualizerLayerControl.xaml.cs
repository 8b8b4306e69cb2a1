/*
 * Code-behind for a WPF editing surface for one input-equalizer layer. When the DataContext
 * becomes a KDSPInputEqualizerEditableLayer, it mirrors that layer's filters into a private
 * observable collection exposed as read-only Filters, and lists the input equalizers of every
 * other KDSP channel on the same amplifier. Drag-and-drop advisors and AddFilter turn a pointer
 * position into a new filter's frequencies. Routed command handlers remove, enable, disable or
 * switch the layer's filters and mode. A ruler click opens a range-settings view seeded with the
 * parent equalizer control's bounds.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls.Controls;
using DalroVio.Audio.Controls.Converters;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using DalroVio.Controls.DragDrop;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Windows;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Models.Localization;
using Caliburn.Micro;
using DalroVio.Collections.ObjectModel;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class InputEqualizerLayerControl : UserControl
    {
        /// <summary>
        /// These three counts go to RangeSettingsViewModel unchanged, after the magnitude and phase
        /// bounds, when a ruler bar is clicked.
        /// </summary>
        private const int IEQ_SPACES = 8;
        private const int IEQ_MAG_SPACES = 6;
        private const int IEQ_PHASE_SPACES = 9;

        /// <summary>
        /// One shared empty collection serves as the property default and as the value when the
        /// DataContext is not an editable layer, so bindings never see null.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<EqualizerWrapper> m_EqualizersEmptyCollection = new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();

        /// <summary>
        /// Registered read-only, so only this control can assign it, through the private setter,
        /// while XAML can still bind to it.
        /// </summary>
        private static readonly DependencyPropertyKey OtherEqualizersCollectionPropertyKey =
            DependencyProperty.RegisterReadOnly("OtherEqualizersCollection",
                typeof(SimpleReadOnlyObservableCollection<EqualizerWrapper>),
                typeof(InputEqualizerLayerControl),
                new UIPropertyMetadata(m_EqualizersEmptyCollection));

        public static readonly DependencyProperty OtherEqualizersCollectionProperty = OtherEqualizersCollectionPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<EqualizerWrapper> OtherEqualizersCollection
        {
            get { return (SimpleReadOnlyObservableCollection<EqualizerWrapper>)GetValue(OtherEqualizersCollectionProperty); }
            private set { SetValue(OtherEqualizersCollectionPropertyKey, value); }
        }

        /// <summary>
        /// AffectsRender makes WPF re-render the control whenever a new Filters wrapper is
        /// assigned, which happens on each DataContext change.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey =
           DependencyProperty.RegisterReadOnly("Filters",
               typeof(SimpleReadOnlyObservableCollection<Models.KDSPSeries.Equalizers.Filter>),
               typeof(InputEqualizerLayerControl),
               new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Models.KDSPSeries.Equalizers.Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        /// <summary>
        /// The writable mirror behind Filters; OnFiltersCollectionChanged updates it, and
        /// OnDataContextChanged replaces it with a fresh instance.
        /// </summary>
        private SimpleObservableCollection<Models.KDSPSeries.Equalizers.Filter> m_Filters;

        public SimpleReadOnlyObservableCollection<Models.KDSPSeries.Equalizers.Filter> Filters { get { return (SimpleReadOnlyObservableCollection<Models.KDSPSeries.Equalizers.Filter>)GetValue(FiltersProperty); } private set { SetValue(FiltersPropertyKey, value); } }

        /// <summary>
        /// Filters is assigned before InitializeComponent so bindings created while loading the
        /// XAML already find a collection.
        /// </summary>
        public InputEqualizerLayerControl()
        {
            m_Filters = new SimpleObservableCollection<Models.KDSPSeries.Equalizers.Filter>();
            Filters = m_Filters.AsReadOnlyObservable();

            InitializeComponent();
            // A single target advisor is shared by every drop surface below, so a drop is handled
            // the same way wherever it lands.
            IDragSourceAdvisor sourceAdvisor = new InputEqualizerFilterDragAdvisor(gridContainer);
            IDropTargetAdvisor targetAdvisor = new InputEqualizerFilterDropAdvisor(gridContainer);

            //the user can drag with this custom drag source advisor
            DragDropManager.SetDragSourceAdvisor(gridContainer, sourceAdvisor);

            //the user can drop in background
            DragDropManager.SetDropTargetAdvisor(gridBackground, targetAdvisor);

            //and also in the magnitude plotbox
            DragDropManager.SetDropTargetAdvisor(plotBoxEditableMagnitude, targetAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEqualizersMagnitude, targetAdvisor);
            DragDropManager.SetDropTargetAdvisor(presenterChannelMagnitude, targetAdvisor);

            // Subscribing here means the mirror is first filled when a DataContext arrives, not in
            // the constructor.
            DataContextChanged += OnDataContextChanged;

            //finally, the tooltip with the information on all the graphs
            ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", 0);
            // The format strings carry {{X}}/{{Y}} placeholders for the tooltip to fill; the
            // trailing numbers are passed through as given.
            ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", 0);
            // The tooltip is a drop target too, so a drop over the tooltip still reaches the
            // shared advisor.
            DragDropManager.SetDropTargetAdvisor(ChartInfoTooltip, targetAdvisor);
        }

        /// <summary>
        /// Rebuilds everything tied to the layer: unhooks the old layer, creates a new mirror and
        /// other-equalizer list, then publishes both.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //remove events
            var oldVal = e.OldValue as KDSPInputEqualizerEditableLayer;
            if (oldVal != null)
            {
                // Without unsubscribing, edits to a layer no longer shown would still be mirrored
                // into this control.
                oldVal.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            //add events
            var newVal = e.NewValue as KDSPInputEqualizerEditableLayer;

            // A new instance, not a Clear, so the old read-only wrapper keeps its contents until
            // Filters is reassigned at the end.
            m_Filters = new SimpleObservableCollection<Models.KDSPSeries.Equalizers.Filter>();

            if (newVal != null)
            {
                //create public observable collection of other IEQs
                var channel = ((KDSPInputEqualizer)newVal.Equalizer).Channel;
                var iEqs = new SimpleObservableCollection<EqualizerWrapper>();

                // Walks every module of the channel's amplifier and keeps KDSP channels other than
                // this layer's own; with one channel in total the list stays empty.
                var otherChannels = channel.Module.Amplifier.Modules.SelectMany(module => module.Channels.OfType<KDSPChannel>().Where(otherChannel => otherChannel != channel));

                foreach (var otherchannel in otherChannels)
                {
                    iEqs.Add(new EqualizerWrapper(otherchannel.InputEqualizer, false, false, true));
                }

                // The current filters are copied before subscribing; later changes arrive through
                // OnFiltersCollectionChanged.
                m_Filters.AddRange(newVal.Filters.Cast<Models.KDSPSeries.Equalizers.Filter>());

                newVal.Filters.CollectionChanged += OnFiltersCollectionChanged;
                OtherEqualizersCollection = iEqs.AsReadOnlyObservable();
            }
            else
            {
                OtherEqualizersCollection = m_EqualizersEmptyCollection;
            }

            Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// Applies a source collection change to m_Filters on the UI thread.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
                {
                    // Reset carries no item lists. The mirror is emptied, and existing items are
                    // re-read from the source.
                    if (e.Action != NotifyCollectionChangedAction.Reset)
                    {
                        // For non-Reset actions old items are removed first and new items are then
                        // appended at the end, so a Move or Replace puts the item last in the
                        // mirror instead of at its source position.
                        if (e.OldItems != null)
                        {
                            foreach (Models.KDSPSeries.Equalizers.Filter item in e.OldItems)
                            {
                                m_Filters.Remove(item);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            foreach (Models.KDSPSeries.Equalizers.Filter item in e.NewItems)
                            {
                                m_Filters.Add(item);
                            }
                        }
                    }
                    else
                    {
                        m_Filters.Clear();
                        // The sender is read as the source filter collection and fully copied
                        // again.
                        m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<Models.KDSPSeries.Equalizers.Filter>());
                    }
                };

            // When raised off the UI thread the update is queued with BeginInvoke and runs later,
            // so the mirror briefly lags the source.
            if (Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    
        /// <summary>
        /// Adds a filter of the given type to the layer and places its frequencies from the
        /// pointer's X value, which is used directly as a frequency.
        /// </summary>
        public void AddFilter(DualRaisedCosineShelfType type, Point point)
        {
            var dataContext = DataContext as KDSPInputEqualizerEditableLayer;
            if (dataContext != null)
            {
                // The layer may return null, for example when it declines the add; then nothing is
                // placed or selected.
                var filter = dataContext.Add(type);
                if (filter != null)
                {
                    if (filter.Type.EditableState == DualRaisedCosineShelfType.LowPass ||
                        filter.Type.EditableState == DualRaisedCosineShelfType.HighPass)
                    {
                        //single frequency
                        filter.FrequencyA.EditableState = point.X;
                    }
                    else
                    {
                        //dual frequencies
                        // A is equalized in the low frequency part of the spectrum, B on the high frequency part
                        // therefore..
                        //A goes where the x-axis is smaller, i.e. to the "left"
                        bool AGoesLeft = (filter.Type.EditableState != DualRaisedCosineShelfType.Notch) && (filter.Type.EditableState != DualRaisedCosineShelfType.BandpassAlternative);
                        //B goes where the x-axis is greater, i.e. to the "right"
                        bool BGoesRight = (filter.Type.EditableState != DualRaisedCosineShelfType.LowShelf) && (filter.Type.EditableState != DualRaisedCosineShelfType.BandpassAlternative);
                        //..so that goes their slopes
                        //furthermore, frequency A and the mouse pointer define the half-gain point, i.e. where the curve reaches its mid value
                        //depending on the slope/bandwidth, the notches will be more or less symmetric, or not (notches are very asymmetric)

                        double sign_A = (AGoesLeft ? 1 : -1);
                        // Worked example: X = 1000, slopes 0.2, a type where both flags are true:
                        // sign_A = 1, FrequencyA = 1000·10^0.1 ≈ 1259; sign_B = -1, FrequencyB =
                        // 1000·10^-0.1 ≈ 794.
                        double sign_B = (BGoesRight ? -1 : +1);
                        double delta_f = point.X;
                        // For Notch, AGoesLeft is false, so sign_A is -1 and FrequencyA falls
                        // below X by the same factor instead.
                        filter.FrequencyA.EditableState = delta_f * Math.Pow(10.0, filter.SlopeA.EditableState * 0.5 * sign_A);
                        filter.FrequencyB.EditableState = delta_f * Math.Pow(10.0, filter.SlopeB.EditableState * 0.5 * sign_B);
                    }
                    //make the filter selected
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        // Queued at Background priority so the selection is set only after the
                        // plot has had a chance to add an item for the new filter.
                        plotBoxEditableMagnitude.SelectedItem = filter;
                    }), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// Enabled only outside Preset mode and when the command came from an element whose
        /// DataContext is a KDSP filter.
        /// </summary>
        private void RemoveFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var dataContext = DataContext as KDSPInputEqualizerEditableLayer;
            if (dataContext != null && dataContext.Mode.EditableState != LayerMode.Preset)
            {
                var frameworkElement = e.OriginalSource as FrameworkElement;
                if (frameworkElement != null)
                {
                    var providerFilter = frameworkElement.DataContext as KDSPDualRaisedCosineShelfFilter;
                    // This path returns without setting Handled, unlike the disabling path below.
                    e.CanExecute = providerFilter != null;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Relies on CanExecute having checked the source element and DataContext, so direct
            // casts are used.
            var frameworkElement = (FrameworkElement)e.OriginalSource;
            var filter = frameworkElement.DataContext as KDSPDualRaisedCosineShelfFilter;
            var dataContext = (KDSPInputEqualizerEditableLayer)DataContext;
            dataContext.Remove(filter);
            e.Handled = true;
        }

        /// <summary>
        /// Requires a non-Preset layer that holds at least one filter.
        /// </summary>
        private void RemoveAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var dataContext = DataContext as InputEqualizerEditableLayer;
            if (dataContext != null && dataContext.Mode.EditableState != LayerMode.Preset && dataContext.Filters.Count() > 0)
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
            var dataContext = (InputEqualizerEditableLayer)DataContext;
            // ToArray takes a snapshot because each Remove changes the Filters collection being
            // walked.
            foreach (var item in dataContext.Filters.ToArray())
            {
                dataContext.Remove((DualRaisedCosineShelfFilter)item);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Same checks as RemoveFilter_CanExecute, but against the base filter and layer types, and
        /// marked handled in both outcomes.
        /// </summary>
        private void RemoveAllFiltersButThis_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var dataContext = DataContext as InputEqualizerEditableLayer;
            if (dataContext != null && dataContext.Mode.EditableState != LayerMode.Preset)
            {
                var frameworkElement = e.OriginalSource as FrameworkElement;
                if (frameworkElement != null)
                {
                    var providerFilter = frameworkElement.DataContext as DualRaisedCosineShelfFilter;
                    e.CanExecute = providerFilter != null;
                    e.Handled = true;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveAllFiltersButThis_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var frameworkElement = (FrameworkElement)e.OriginalSource;
            var filter = frameworkElement.DataContext as DualRaisedCosineShelfFilter;
            var dataContext = (InputEqualizerEditableLayer)DataContext;

            foreach (var item in dataContext.Filters.ToArray())
            {
                // Compares by reference, so only the exact instance under the pointer survives.
                if ((object)item != filter)
                {
                    dataContext.Remove((DualRaisedCosineShelfFilter)item);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Unlike the removal commands, this is also allowed in Preset mode, as long as filters
        /// exist.
        /// </summary>
        private void DisableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var layerEquaizer = DataContext as InputEqualizerEditableLayer;
            e.CanExecute = layerEquaizer != null && layerEquaizer.Filters.Count() > 0;
            e.Handled = true;
        }

        private void DisableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Each filter's Enable is set one by one through EditableState.
            foreach (var item in ((InputEqualizerEditableLayer)DataContext).Filters.ToArray())
            {
                ((DualRaisedCosineShelfFilter)item).Enable.EditableState = false;
            }

            e.Handled = true;
        }

        private void EnableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var layerEquaizer = DataContext as InputEqualizerEditableLayer;
            e.CanExecute = layerEquaizer != null && layerEquaizer.Filters.Count() > 0;
            e.Handled = true;
        }

        private void EnableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (var item in ((InputEqualizerEditableLayer)DataContext).Filters.ToArray())
            {
                ((DualRaisedCosineShelfFilter)item).Enable.EditableState = true;
            }

            e.Handled = true;
        }

        /// <summary>
        /// True when the layer is not in Preset mode, or when it is in Preset and CanBeGraphical
        /// reports it can switch.
        /// </summary>
        private void SwitchInputEQLayerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var layerEquaizer = DataContext as InputEqualizerEditableLayer;
            bool canBeGraphical = (layerEquaizer != null && layerEquaizer.Mode.EditableState != LayerMode.Preset) || (layerEquaizer != null && layerEquaizer.CanBeGraphical());
            e.CanExecute = canBeGraphical;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles between Graphical and Preset, asking for confirmation when the switch could
        /// discard work.
        /// </summary>
        private void SwitchInputEQLayerMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var layerEquaizer = (InputEqualizerEditableLayer)DataContext;
            // Invert layer mode
            LayerMode newMode = layerEquaizer.Mode.EditableState == LayerMode.Graphical ?
                                LayerMode.Preset : LayerMode.Graphical;
            // Confirmation is asked when leaving Preset, or when leaving Graphical with at least
            // one filter; an empty Graphical layer switches without asking.
            if (layerEquaizer.Mode.EditableState == LayerMode.Preset ||
                layerEquaizer.Filters.Count() > 0)
            {
                // Show a confirm mode message box
                var msgResult = MessageBox.Show(
                        LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmSwitchLayerMode),
                        LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SwitchLayerModeQuestion),
                        MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes,
                        Armonia.Common.Localization.Helper.GetMessageBoxOptions());

                // Only an explicit No cancels; Yes continues to SetMode.
                if (msgResult == MessageBoxResult.No)
                {
                    return;
                }
            }

            layerEquaizer.SetMode(newMode);
        }

        /// <summary>
        /// Called when a ruler bar has been clicked
        /// </summary>
        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            //get the equalizer control
            var equalizerControl = this.FindParent<BaseEqualizerControl>();
            // Without an enclosing BaseEqualizerControl there are no bounds to edit, so the click
            // is ignored.
            if (equalizerControl == null)
            {
                return;
            }

            // The view model receives the parent control's current magnitude and phase bounds
            // along with this control's constants, and the window manager shows its view.
            IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(this,
                new RangeSettingsViewModel(
                equalizerControl.MagnitudeBounds,
                equalizerControl.PhaseBounds, IEQ_SPACES, IEQ_MAG_SPACES, IEQ_PHASE_SPACES, true));
        }
    }
}
