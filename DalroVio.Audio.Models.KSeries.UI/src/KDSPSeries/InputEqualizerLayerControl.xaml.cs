/*
 * Code-behind for a WPF editor of one input-equalizer layer. It keeps a private mirror of the
 * bound layer's filter list, exposes it read-only as Filters, and lists the input equalizers of
 * the amplifier's other KDSP channels in OtherEqualizersCollection. Both are rebuilt whenever
 * DataContext changes. After that, the layer's CollectionChanged events keep the mirror in step,
 * marshalled to the UI thread when needed. The command handlers and AddFilter act on the layer
 * itself and never on the mirror, so their effects reach the mirror only through those events.
 */
using Armonia.Common.Localization;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Windows.Converters;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Audio.Models.KSeries.KDSPSeries;
using DalroVio.Audio.Models.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.DragDrop;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Utilities;
using DalroVio.Windows;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Point = System.Windows.Point;
using Filter = DalroVio.Audio.Models.Equalizers.Filter;
using Helper = Armonia.Common.Localization.Helper;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class InputEqualizerLayerControl
    {
        /// <summary>
        /// These three counts are used only in OnRulerBarClicked, where they are passed unchanged
        /// to RangeSettingsViewModel.
        /// </summary>
        private const int IEQ_SPACES = 8;
        private const int IEQ_MAG_SPACES = 6;
        private const int IEQ_PHASE_SPACES = 9;

        /// <summary>
        /// AddFilter tests these bits against the integer value of the new filter's type. Each test
        /// masks together with the sign bit (int.MinValue), so a flag counts as set only when that
        /// bit is also set.
        /// </summary>
        private const int SHELF_TYPE_MARKER = int.MinValue;
        private const int SHELF_TYPE_HIGH_FLAG = 0x2;
        private const int SHELF_TYPE_DUAL_FLAG = 0x4;
        private const int SHELF_TYPE_LOW_FLAG = 0x8;
        private const int SHELF_TYPE_PASS_FLAG = 0x100;

        /// <summary>
        /// One shared empty instance, used as the default value and whenever DataContext is not a
        /// KDSP editable layer.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<EqualizerWrapper> m_EqualizersEmptyCollection = new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();
        /// <summary>
        /// Registered read-only, so only this class can assign the collection, through the private
        /// key.
        /// </summary>
        private static readonly DependencyPropertyKey OtherEqualizersCollectionPropertyKey =
            DependencyProperty.RegisterReadOnly("OtherEqualizersCollection", typeof(SimpleReadOnlyObservableCollection<EqualizerWrapper>), typeof(InputEqualizerLayerControl),
            new UIPropertyMetadata(m_EqualizersEmptyCollection));
        public static readonly DependencyProperty OtherEqualizersCollectionProperty = OtherEqualizersCollectionPropertyKey.DependencyProperty;
        public SimpleReadOnlyObservableCollection<EqualizerWrapper> OtherEqualizersCollection
        {
            get => (SimpleReadOnlyObservableCollection<EqualizerWrapper>)GetValue(OtherEqualizersCollectionProperty);
            private set => SetValue(OtherEqualizersCollectionPropertyKey, value);
        }

        /// <summary>
        /// Because of AffectsRender, assigning a new collection invalidates rendering. Changes to
        /// the items inside the collection do not.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey =
            DependencyProperty.RegisterReadOnly("Filters", typeof(SimpleReadOnlyObservableCollection<Filter>), typeof(InputEqualizerLayerControl),
              new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;
        public SimpleReadOnlyObservableCollection<Filter> Filters
        {
            get => (SimpleReadOnlyObservableCollection<Filter>)GetValue(FiltersProperty);
            private set => SetValue(FiltersPropertyKey, value);
        }

        /// <summary>
        /// This is the writable mirror behind Filters. OnDataContextChanged replaces it with a new
        /// instance, so Filters must be reassigned afterwards or it keeps showing the old instance.
        /// </summary>
        private SimpleObservableCollection<Filter> m_Filters;

        public InputEqualizerLayerControl()
        {
            // The mirror and its view are assigned before InitializeComponent, so XAML bindings
            // find a collection from the start.
            m_Filters = new SimpleObservableCollection<Filter>();
            Filters = m_Filters.AsReadOnlyObservable();
            InitializeComponent();
            // One drag advisor serves gridContainer, and one drop advisor instance is shared by
            // every plot surface and the tooltip. A drop therefore behaves the same wherever it
            // lands.
            IDragSourceAdvisor filterDragAdvisor = new InputEqualizerFilterDragAdvisor(gridContainer);
            IDropTargetAdvisor filterDropAdvisor = new InputEqualizerFilterDropAdvisor(gridContainer);
            DragDropManager.SetDragSourceAdvisor(gridContainer, filterDragAdvisor);
            DragDropManager.SetDropTargetAdvisor(gridBackground, filterDropAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEditableMagnitude, filterDropAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEqualizersMagnitude, filterDropAdvisor);
            DragDropManager.SetDropTargetAdvisor(presenterChannelMagnitude, filterDropAdvisor);

            DataContextChanged += OnDataContextChanged;

            // Each ruler gets a tooltip format in which {{X}} or {{Y}} stands for the chart
            // coordinate under the pointer.
            ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz", (int)Orientation.Horizontal);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", (int)Orientation.Vertical);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°", (int)Orientation.Horizontal);

            DragDropManager.SetDropTargetAdvisor(ChartInfoTooltip, filterDropAdvisor);
        }


        /// <summary>
        /// Handles the data context changes.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler is detached from the old layer so that it stops writing into this
            // control's mirror.
            if (e.OldValue is KDSPInputEqualizerEditableLayer oldValue)
            {
                oldValue.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            // A fresh mirror is created even when the new context is not a KDSP layer, so Filters
            // ends up empty in that case.
            m_Filters = new SimpleObservableCollection<Filter>();
            if (e.NewValue is KDSPInputEqualizerEditableLayer newValue)
            {
                // The layer's Equalizer must be a KDSPInputEqualizer; any other type throws here.
                var channel = ((KDSPInputEqualizer)newValue.Equalizer).Channel;
                var newEqualizers = new SimpleObservableCollection<EqualizerWrapper>();
                // This flattens the channels of every module on the same amplifier and keeps the
                // KDSPChannel instances other than the layer's own channel. With two modules of
                // four channels each, that gives seven entries.
                foreach (var otherCh in channel.Module.Amplifier.Modules.SelectMany(module => module.Channels.OfType<KDSPChannel>().Where(otherChannel => otherChannel != channel)))
                {
                    newEqualizers.Add(new EqualizerWrapper(otherCh.InputEqualizer, false, false, true));
                }

                // The mirror is filled with the current filters before subscribing. Later changes
                // then arrive as incremental events.
                m_Filters.AddRange(newValue.Filters.Cast<Filter>());
                newValue.Filters.CollectionChanged += OnFiltersCollectionChanged;

                OtherEqualizersCollection = newEqualizers.AsReadOnlyObservable();
            }
            else
            {
                OtherEqualizersCollection = m_EqualizersEmptyCollection;
            }

            Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// Handles the filters collection changes.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action process = () =>
            {
                // Reset carries no item lists, so the mirror is cleared and refilled. Other
                // actions remove OldItems and then append NewItems. This means a replaced or moved
                // item ends up at the end of m_Filters.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (Filter oldFilter in e.OldItems)
                        {
                            m_Filters.Remove(oldFilter);
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (Filter newFilter in e.NewItems)
                        {
                            m_Filters.Add(newFilter);
                        }
                    }
                }
                else
                {
                    m_Filters.Clear();
                    // On Reset the sender's contents are read when the queued action runs, not
                    // when the event was raised.
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<Filter>());
                }
            };

            // The layer can raise its events on another thread. In that case the update is queued
            // at normal priority and runs later, so the mirror can briefly lag behind the layer.
            if (Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(process);
            }
            else
            {
                process();
            }
        }

        /// <summary>
        /// Adds a new Filter.
        /// </summary>
        public void AddFilter(DualRaisedCosineShelfType type, Point point)
        {
            // The method does nothing unless the context is a KDSP layer. It also does nothing if
            // Add returns null.
            if (DataContext is KDSPInputEqualizerEditableLayer kdspLayer)
            {
                var newFilter = kdspLayer.Add(type);
                if (newFilter != null)
                {
                    int shelfType = (int)newFilter.Type.EditableState;
                    // The first branch runs when the sign bit is clear, or when the pass flag is
                    // set, or when the dual flag is clear. Only a type with the sign bit and dual
                    // flag set and the pass flag clear reaches the two-frequency branch.
                    if ((shelfType & (SHELF_TYPE_MARKER | SHELF_TYPE_DUAL_FLAG)) == SHELF_TYPE_MARKER ||
                        (shelfType & (SHELF_TYPE_MARKER | SHELF_TYPE_PASS_FLAG)) != SHELF_TYPE_MARKER)
                    {
                        // Only FrequencyA is set here, taken from point.X through the converter.
                        newFilter.FrequencyA.EditableState = CutFreqToShelfFreqConverter.ConvertBack(newFilter, point.X);
                    }
                    else
                    {
                        // Since the sign bit is known to be set here, highFlag is 1 when the high
                        // flag is set and -1 otherwise. lowFlag works the opposite way: -1 when
                        // the low flag is set.
                        double highFlag = (shelfType & (SHELF_TYPE_MARKER | SHELF_TYPE_HIGH_FLAG)) != SHELF_TYPE_MARKER
                            ? 1
                            : -1;
                        double lowFlag = (shelfType & (SHELF_TYPE_MARKER | SHELF_TYPE_LOW_FLAG)) != SHELF_TYPE_MARKER
                            ? -1
                            : 1;

                        // Example: with point.X = 1000, SlopeA = 1 and the high flag set,
                        // FrequencyA = 1000 × 10^0.5 ≈ 3162. With SlopeB = 1 and the low flag set,
                        // FrequencyB = 1000 × 10^-0.5 ≈ 316.
                        newFilter.FrequencyA.EditableState = point.X * Math.Pow(10, newFilter.SlopeA.EditableState * 0.5 * highFlag);
                        newFilter.FrequencyB.EditableState = point.X * Math.Pow(10, newFilter.SlopeB.EditableState * 0.5 * lowFlag);
                    }

                    // Background priority is below the normal priority of a queued mirror update,
                    // so the selection runs after that update has been processed.
                    Dispatcher.BeginInvoke(new ThreadStart(() =>
                    {
                        plotBoxEditableMagnitude.SelectedItem = newFilter;
                    }), DispatcherPriority.Background);
                }
            }
        }

        #region RemoveFilter Command

        private void RemoveFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Removal needs a KDSP layer not in Parametric mode. It also needs a command source
            // whose DataContext is a KDSP filter, which ties the command to the element under the
            // click.
            if (DataContext is KDSPInputEqualizerEditableLayer editDataContext && editDataContext.Mode.EditableState != LayerMode.Parametric &&
                e.OriginalSource is FrameworkElement element)
            {
                e.CanExecute = element.DataContext is KDSPDualRaisedCosineShelfFilter;
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        private void RemoveFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // The filter comes from the element that raised the command, and CanExecute has
            // already checked its type.
            var filter = ((FrameworkElement)e.OriginalSource).DataContext as KDSPDualRaisedCosineShelfFilter;
            ((KDSPInputEqualizerEditableLayer)DataContext).Remove(filter);
            e.Handled = true;
        }
        #endregion

        #region RemoveAllFilters Command

        private void RemoveAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This check accepts any InputEqualizerEditableLayer, not only the KDSP one.
            // Parametric mode or an empty filter list disables the command.
            if (DataContext is InputEqualizerEditableLayer editDataContext && editDataContext.Mode.EditableState != LayerMode.Parametric &&
                editDataContext.Filters.Count() > 0)
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        private void RemoveAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var editableLayer = (InputEqualizerEditableLayer)DataContext;
            // The list is copied first because each Remove changes the collection being
            // enumerated. Every filter must be a DualRaisedCosineShelfFilter or the cast throws.
            foreach (var filter in editableLayer.Filters.ToArray())
            {
                var editFilter = (DualRaisedCosineShelfFilter)filter;
                editableLayer.Remove(editFilter);
            }

            e.Handled = true;
        }
        #endregion

        #region RemoveAllFiltersButThis Command

        private void RemoveAllFiltersButThis_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DataContext is InputEqualizerEditableLayer editDataContext && editDataContext.Mode.EditableState != LayerMode.Parametric)
            {
                if (e.OriginalSource is FrameworkElement element)
                {
                    // The command is enabled only when it is invoked from an element bound to a
                    // DualRaisedCosineShelfFilter. That filter is the one kept.
                    e.CanExecute = element.DataContext is DualRaisedCosineShelfFilter;
                    e.Handled = true;
                    return;
                }
            }

            e.CanExecute = false;
            e.Handled = true;
        }

        private void RemoveAllFiltersButThis_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var execFilter = ((FrameworkElement)e.OriginalSource).DataContext as DualRaisedCosineShelfFilter;
            var editableLayer = (InputEqualizerEditableLayer)DataContext;
            foreach (var filter in editableLayer.Filters.ToArray())
            {
                var editFilter = (DualRaisedCosineShelfFilter)filter;
                // This is a reference comparison, so exactly the invoking filter survives.
                if (editFilter != execFilter)
                {
                    editableLayer.Remove(editFilter);
                }
            }

            e.Handled = true;
        }
        #endregion

        #region DisableAllFilters Command

        private void DisableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike the remove commands, this does not check Parametric mode. It only needs at
            // least one filter.
            e.CanExecute = DataContext is InputEqualizerEditableLayer editDataContext && editDataContext.Filters.Count() > 0;
            e.Handled = true;
        }

        private void DisableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var editDataContext = (InputEqualizerEditableLayer)DataContext;
            // The foreach cast throws if any filter is not a DualRaisedCosineShelfFilter.
            foreach (DualRaisedCosineShelfFilter filter in editDataContext.Filters.ToArray())
            {
                filter.Enable.EditableState = false;
            }

            e.Handled = true;
        }
        #endregion

        #region EnableAllFilters Command

        private void EnableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is InputEqualizerEditableLayer editDataContext && editDataContext.Filters.Count() > 0;
            e.Handled = true;
        }

        private void EnableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var editDataContext = (InputEqualizerEditableLayer)DataContext;
            foreach (DualRaisedCosineShelfFilter filter in editDataContext.Filters.ToArray())
            {
                filter.Enable.EditableState = true;
            }

            e.Handled = true;
        }
        #endregion

        #region SwitchInputEQLayerMode Command

        private void SwitchInputEQLayerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Switching is allowed at any time outside Parametric mode. Leaving Parametric mode
            // additionally needs CanBeGraphical to be true.
            bool canExecute = DataContext is InputEqualizerEditableLayer editLayer &&
                (editLayer.Mode.EditableState != LayerMode.Parametric ||
                editLayer.CanBeGraphical());

            e.CanExecute = canExecute;
            e.Handled = true;
        }

        private void SwitchInputEQLayerMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var editLayer = (InputEqualizerEditableLayer)DataContext;
            // Only Graphical maps to Parametric. Any other mode, Parametric included, maps to
            // Graphical.
            var newMode = editLayer.Mode.EditableState == LayerMode.Graphical ?
                LayerMode.Parametric :
                LayerMode.Graphical;

            // Confirmation is asked when leaving Parametric mode, or when filters exist that the
            // switch would affect. A No answer leaves the mode unchanged.
            if (editLayer.Mode.EditableState == LayerMode.Parametric ||
                editLayer.Filters.Count() > 0)
            {
                var userAnswer = MessageBox.Show(
                    LocalizationManager.GetResource<string>(TextKeysAudioModels.ConfirmSwitchLayerMode),
                    LocalizationManager.GetResource<string>(TextKeysAudioModels.SwitchLayerModeQuestion),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.Yes,
                    Helper.GetMessageBoxOptions());

                if (userAnswer == MessageBoxResult.No)
                {
                    return;
                }
            }

            editLayer.SetMode(newMode);
        }
        #endregion

        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            // The nearest BaseEqualizerControl ancestor supplies the current magnitude and phase
            // bounds. Without one, the click is ignored.
            var editor = VisualTreeHelper.FindParent<BaseEqualizerControl>(this);
            if (editor == null)
                return;
            var vm = PIoC.Get<IWindowManagerEx>();
            vm.ShowViewFromViewModel(this, new RangeSettingsViewModel(editor.MagnitudeBounds, editor.PhaseBounds, IEQ_SPACES, IEQ_MAG_SPACES, IEQ_PHASE_SPACES, true));
        }
    }
}
