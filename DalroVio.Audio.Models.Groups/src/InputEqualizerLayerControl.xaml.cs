/*
 * Edits one input equalizer layer taken from the DataContext and shows its filters on magnitude
 * and phase plots. The bound layer's filter collection is copied into a private observable mirror,
 * and a read-only Filters property exposes that mirror. Source change notifications are replayed
 * into the mirror on the dispatcher thread. Routed command handlers add, remove, enable and
 * disable filters and switch the layer mode by acting on the DataContext cast to
 * InputEqualizerEditableLayer. Static zoom tables supply the selectable magnitude and phase
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.InputEqualizer;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.Localization;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Charting;
using DalroVio.Graphics;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;
using LayerMode = DalroVio.Audio.Common.Equalizers.LayerMode;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Models.Groups
{
    /// <summary>
    /// Interaction logic for InputEqualizerLayerControl.xaml
    /// </summary>
    public partial class InputEqualizerLayerControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Every zoom entry below gets these as its last two arguments; the magnitude and phase
        /// tables differ only in the last one.
        /// </summary>
        private const int IEQ_SPACES = 8;
        private const int IEQ_MAG_SPACES = 6;
        private const int IEQ_PHASE_SPACES = 9;

        /// <summary>
        /// Each Rect is (x, y, width, height), so x always spans 10 to 25000 and y spans y to y +
        /// height. For example, "[-42, 6]" has y = -42 and height 48, which puts the top at -42 +
        /// 48 = 6.
        /// </summary>
        private static readonly ZoomEntry[] m_MagnitudeZooms = new ZoomEntry[]
        {
            new ZoomEntry("[-24, 24]", new Rect(10, -24, 24990, 48), IEQ_SPACES, IEQ_MAG_SPACES),
            new ZoomEntry("[-18, 18]", new Rect(10, -18, 24990, 36), IEQ_SPACES, IEQ_MAG_SPACES),
            new ZoomEntry("[-15, 15]", new Rect(10, -15, 24990, 30), IEQ_SPACES, IEQ_MAG_SPACES),
            new ZoomEntry("[-12, 12]", new Rect(10, -12, 24990, 24), IEQ_SPACES, IEQ_MAG_SPACES),
            new ZoomEntry("[-42,  6]", new Rect(10, -42, 24990, 48), IEQ_SPACES, IEQ_MAG_SPACES)
        };

        /// <summary>
        /// Same layout as the magnitude table: "[-90, 90]" starts at -90 with height 180, so it
        /// ends at 90.
        /// </summary>
        private static readonly ZoomEntry[] m_PhaseZooms = new ZoomEntry[]
        {
            new ZoomEntry("[-180, 180]", new Rect(10,-180, 24990, 360), IEQ_SPACES, IEQ_PHASE_SPACES),
            new ZoomEntry("[-90, 90]", new Rect(10, -90, 24990, 180), IEQ_SPACES, IEQ_PHASE_SPACES),
            new ZoomEntry("[-45, 45]", new Rect(10, -45, 24990,  90), IEQ_SPACES, IEQ_PHASE_SPACES)
        };

        #endregion

        #region Collections

        /// <summary>
        /// Gets the collection of magnitude scales.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection
        {
            // Array.AsReadOnly builds a new wrapper on each get, and callers cannot change the
            // static array through it.
            get { return m_MagnitudeZooms.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the collection of phase scales.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection
        {
            get { return m_PhaseZooms.AsReadOnly(); }
        }
        private static SimpleReadOnlyObservableCollection<Filter> m_EditableEmptyCollection = new SimpleObservableCollection<Filter>().AsReadOnlyObservable();

        /// <summary>
        /// Mutable mirror of the bound layer's filters. It is replaced on every DataContext change,
        /// and outside code only sees it through the Filters view.
        /// </summary>
        private SimpleObservableCollection<Filter> m_Filters;

        #endregion

        #region Properties


        /// <summary>
        /// Registered read-only so only this control can set it through the private key. It
        /// defaults to the Empty collection until a DataContext change assigns a view, and
        /// AffectsRender triggers a re-render on each assignment.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly("Filters", typeof(SimpleReadOnlyObservableCollection<Filter>), typeof(InputEqualizerLayerControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;
        public SimpleReadOnlyObservableCollection<Filter> Filters
        {
            get { return (SimpleReadOnlyObservableCollection<Filter>)GetValue(FiltersProperty); }
            private set { SetValue(FiltersPropertyKey, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputEqualizerLayerControl" /> class.
        /// </summary>
        public InputEqualizerLayerControl()
        {
            // Ensures the mirror exists even if no DataContext ever arrives; OnDataContextChanged
            // replaces it anyway.
            m_Filters = new SimpleObservableCollection<Filter>();

            InitializeComponent();

            // One drag source advisor covers the filter container, while a single drop advisor
            // instance is shared by the background grid, both plot boxes and both group
            // presenters.
            var dragAdvisor = new InputEqualizerFilterDragAdvisor(this.gridContainer);
            var dropAdvisor = new InputEqualizerFilterDropAdvisor(this.gridContainer);
            DalroVio.Controls.DragDrop.DragDropManager.SetDragSourceAdvisor(this.gridContainer, dragAdvisor);
            DalroVio.Controls.DragDrop.DragDropManager.SetDropTargetAdvisor(this.gridBackground, dropAdvisor);
            DalroVio.Controls.DragDrop.DragDropManager.SetDropTargetAdvisor(this.plotBoxEditableMagnitude, dropAdvisor);
            DalroVio.Controls.DragDrop.DragDropManager.SetDropTargetAdvisor(this.plotBoxEditablePhase, dropAdvisor);
            DalroVio.Controls.DragDrop.DragDropManager.SetDropTargetAdvisor(this.presenterGroupMagnitude, dropAdvisor);
            DalroVio.Controls.DragDrop.DragDropManager.SetDropTargetAdvisor(this.presenterGroupPhase, dropAdvisor);

            this.DataContextChanged += OnDataContextChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unhooks the previous layer so its changes stop reaching this control. It then builds a
        /// fresh mirror filled from the new layer and subscribes to it. If the new DataContext is
        /// not a Layer, Filters becomes an empty view. Because Cast&lt;Filter&gt; is enumerated
        /// immediately, any item that is not a Filter throws here.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldItem = e.OldValue as Layer;
            if (oldItem != null)
            {
                oldItem.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            var newItem = e.NewValue as Layer;
            m_Filters = new SimpleObservableCollection<Filter>();
            if (newItem != null)
            {
                // The mirror is filled before subscribing, so the initial items come only from
                // this copy.
                m_Filters.AddRange(newItem.Filters.Cast<Filter>());
                newItem.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }

            // Filters is reassigned to a view over the new mirror, so the property changes
            // instance on every DataContext change.
            this.Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// Replays a source collection change into the mirror. Old items are removed first and new
        /// items are then appended at the end. Insert, Move and Replace therefore do not keep
        /// source positions: a Move removes the item and re-adds it last.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = 
                () =>
                {
                    // Reset carries no item lists, so the mirror is emptied instead of diffed and
                    // refilled from the items left in the source.
                    if(e.Action != NotifyCollectionChangedAction.Reset)
                    {
                        if (e.OldItems != null)
                        {
                            foreach (Filter filter in e.OldItems)
                            {
                                m_Filters.Remove(filter);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            foreach (Filter filter in e.NewItems)
                            {
                                m_Filters.Add(filter);
                            }
                        }
                    }
                    else
                    {
                        m_Filters.Clear();
                        // The sender is the source collection itself, read when the action runs,
                        // so a queued Reset picks up the contents at that moment.
                        m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<Filter>());
                    }
                };

            // WPF collections bound to the UI must be changed on the dispatcher thread.
            // Notifications raised elsewhere are queued asynchronously, and the closure keeps e
            // and sender until the action runs.
            if(Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(action);
                return;
            }

            action();
        }

        
        /// <summary>
        /// Adds a new filter of the specified type using the selected magnitude value under
        /// the mouse as frequency.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="point">The point under the mouse.</param>
        public void AddFilter(DualRaisedCosineShelfType type, Point point)
        {
            // Does nothing if the DataContext is not an editable layer or if layer.Add returns
            // null.
            var layer = this.DataContext as InputEqualizerEditableLayer;
            if (layer != null)
            {
                DualRaisedCosineShelfFilter filter = layer.Add(type);
                if (filter != null)
                {
                    // If the type lacks ShelfB or includes Notch, only FrequencyA is set, directly
                    // to the clicked X value.
                    if((filter.Type.EditableState & DualRaisedCosineShelfType.ShelfB) != DualRaisedCosineShelfType.ShelfB || (filter.Type.EditableState & DualRaisedCosineShelfType.Notch) == DualRaisedCosineShelfType.Notch)
                    {
                        filter.FrequencyA.EditableState = point.X;
                    }
                    else
                    {
                        // For two-edge shapes the edges are spread around the clicked X by half
                        // the slope value in powers of ten.
                        double slopeSignA = (filter.Type.EditableState & DualRaisedCosineShelfType.HighPassA) == DualRaisedCosineShelfType.HighPassA ? 1 : -1;
                        double slopeSignB = (filter.Type.EditableState & DualRaisedCosineShelfType.LowPassB) == DualRaisedCosineShelfType.LowPassB ? -1 : 1;

                        // For example, with point.X = 1000, HighPassA set and SlopeA = 1,
                        // FrequencyA = 1000 · 10^0.5 ≈ 3162. With LowPassB set and SlopeB = 1,
                        // FrequencyB = 1000 · 10^-0.5 ≈ 316.
                        filter.FrequencyA.EditableState = point.X * Math.Pow(10, slopeSignA * filter.SlopeA.EditableState * 0.5);
                        filter.FrequencyB.EditableState = point.X * Math.Pow(10, slopeSignB * filter.SlopeB.EditableState * 0.5);
                    }
                    
                    // Background priority runs after pending binding and render work, so the plot
                    // can already hold an item for the new filter when it is selected.
                    Dispatcher.BeginInvoke(new ThreadStart(() => this.plotBoxEditableMagnitude.SelectedItem = filter), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// Enabled only when the element that raised the command carries a
        /// DualRaisedCosineShelfFilter as its data context, and the layer is editable. The event is
        /// marked handled in every case.
        /// </summary>
        private void RemoveFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = this.DataContext as InputEqualizerEditableLayer;
            if(item != null)
            {
                var fe = e.OriginalSource as FrameworkElement;
                if(fe != null)
                {
                    var filter = fe.DataContext as DualRaisedCosineShelfFilter;
                    e.CanExecute = filter != null;
                    e.Handled = true;
                    return;
                }
            }
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Relies on RemoveFilter_CanExecute having checked both casts, so both are done directly
        /// here.
        /// </summary>
        private void RemoveFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            var filter = ((FrameworkElement)e.OriginalSource).DataContext as DualRaisedCosineShelfFilter;
            var layer = (InputEqualizerEditableLayer)this.DataContext;
            layer.Remove(filter);
            e.Handled = true;
        }

        private void RemoveAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = this.DataContext as InputEqualizerEditableLayer;
            // Count() is the LINQ extension, so it enumerates the Filters sequence.
            if (item != null && item.Filters.Count() > 0)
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
            var layer = (InputEqualizerEditableLayer)this.DataContext;
            // ToArray takes a snapshot because Remove changes layer.Filters; enumerating the live
            // collection while removing from it would throw.
            foreach(DualRaisedCosineShelfFilter item in layer.Filters.ToArray()) 
            {
                layer.Remove(item);
            }
            e.Handled = true;
        }

        private void RemoveAllFiltersButThis_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = this.DataContext as InputEqualizerEditableLayer;
            if (item != null) 
            {
                var fe = e.OriginalSource as FrameworkElement;
                if (fe != null) 
                {
                    var filter = fe.DataContext as DualRaisedCosineShelfFilter;
                    e.CanExecute = filter != null;
                    e.Handled = true;
                    return;
                }
            }
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// The filter under the command source is kept and every other one is removed. Items are
        /// compared with != against the snapshot taken by ToArray.
        /// </summary>
        private void RemoveAllFiltersButThis_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var thisItem = ((FrameworkElement)e.OriginalSource).DataContext as DualRaisedCosineShelfFilter;
            var layer = (InputEqualizerEditableLayer)this.DataContext;
            foreach(DualRaisedCosineShelfFilter item in layer.Filters.ToArray()) 
            {
                if(item != thisItem) 
                {
                    layer.Remove(item);
                }
            }
            e.Handled = true;
        }

        private void DisableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = this.DataContext as InputEqualizerEditableLayer;
            if (item != null && item.Filters.Count() > 0) 
            {
                e.CanExecute = true;
                e.Handled = true;
                return;
            }
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Only the Enable flag changes; the filters stay in the layer.
        /// </summary>
        private void DisableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var layer = (InputEqualizerEditableLayer)this.DataContext;
            foreach(DualRaisedCosineShelfFilter item in layer.Filters.ToArray())
            {
                item.Enable.EditableState = false;
            }
            e.Handled = true;
        }

        private void EnableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var item = this.DataContext as InputEqualizerEditableLayer;
            if (item != null && item.Filters.Count() > 0) 
            {
                e.CanExecute = true;
                e.Handled = true;
                return;
            }
            e.CanExecute = false;
            e.Handled = true;
        }

        private void EnableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Mirrors DisableAllFilters_Executed but sets each Enable.EditableState to true.
            var layer = (InputEqualizerEditableLayer)this.DataContext;
            foreach(DualRaisedCosineShelfFilter item in layer.Filters.ToArray())
            {
                item.Enable.EditableState = true;
            }
            e.Handled = true;
        }

        private void SwitchInputEQLayerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A DataContext that is not an editable layer disables the command.
            var item = this.DataContext as InputEqualizerEditableLayer;
            // Switching to Filters mode is always allowed; switching from Filters mode to Graphic
            // depends on CanBeGraphical.
            bool canExecute = item != null && (item.Mode.EditableState != LayerMode.Parametric || item.CanBeGraphical());
            e.CanExecute = canExecute;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles between Parametric and Graphical modes. A confirmation is asked when leaving
        /// Graphical mode or when the layer holds filters. Only a No answer aborts, and any other
        /// result goes on to SetMode.
        /// </summary>
        private void SwitchInputEQLayerMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var layer = (InputEqualizerEditableLayer)this.DataContext;

            LayerMode newMode;
            if (layer.Mode.EditableState == LayerMode.Parametric)
            {
                newMode = LayerMode.Graphical;
            }
            else
            {
                newMode = LayerMode.Parametric;
            }
   

            if (layer.Mode.EditableState == LayerMode.Graphical || layer.Filters.Count() > 0)
            {
                if (MessageBox.Show(LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.ConfirmSwitchLayerMode),
                    LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.SwitchLayerModeQuestion),
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, Armonia.Common.Localization.Helper.GetMessageBoxOptions()) == MessageBoxResult.No)
                {
                    return;
                }
            }
            
            layer.SetMode(newMode);
        }

        #endregion
    }
}
