/*
 * A WPF control that edits one equalizer Layer taken from its DataContext, and offers static zoom
 * tables for the magnitude and phase plots. When the DataContext changes, the control copies the
 * layer's filters into a private observable collection, exposes it through the read-only Filters
 * property, and keeps it in step through the layer's CollectionChanged event, applied on the
 * dispatcher thread. Routed command handlers remove, enable or disable filters, or switch the
 * layer mode, and each one changes the Layer directly rather than the copy. Each Executed handler
 * casts DataContext to Layer with no check, so it depends on its CanExecute partner having seen a
 * Layer.
 */
namespace DalroVio.Audio.Controls
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Threading;
    using System.Diagnostics;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;

    using DalroVio.Extensions;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Controls.Charting;
    using DalroVio.Controls.DragDrop;
    using DalroVio.Graphics.Windows;
    using DalroVio.Windows.Extensions;
    using DalroVio.Windows.Globalization;

    using DalroVio.Audio.Common.Localization;
    using DalroVio.Audio.Common.Equalizers;
    using DalroVio.Audio.Common.Equalizers.Filters;

    public partial class LayerControl : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The key is private, so only this class can assign Filters. Until the first assignment,
        /// the default is the shared Empty collection, and a change to the value marks the control
        /// for re-rendering.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey
            = DependencyProperty.RegisterReadOnly("Filters", typeof(SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filter>), typeof(LayerControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// The public identifier used by bindings and GetValue; it cannot be used to write the
        /// value.
        /// </summary>
        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        /// <summary>
        /// Holds a read-only view over m_Filters. Each DataContext change assigns a new view, and
        /// between changes items reach bindings only through the view's collection notifications.
        /// </summary>
        public SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filter> Filters
        {
            get { return (SimpleReadOnlyObservableCollection<DalroVio.Audio.Common.Equalizers.Filter>)GetValue(FiltersProperty); }
            private set { SetValue(FiltersPropertyKey, value); }
        }
        #endregion
        #region Private Members

        /// <summary>
        /// The mutable copy behind Filters. It is replaced, not cleared, when the DataContext
        /// changes, and later edits arrive from OnFiltersCollectionChanged.
        /// </summary>
        private SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filter> m_Filters;

        /// <summary>
        /// For every entry, X runs from 10 to 25000 (10 plus a width of 24990). Y starts at the
        /// bottom value and spans the height, so [-24, 24] is -24 + 48 = 24. The last entry is
        /// asymmetric: -42 + 48 = 6.
        /// </summary>
        private static readonly ZoomEntry[] m_MagnitudeZooms = new ZoomEntry[] 
            { 
                new ZoomEntry("[-24, 24]", new Rect(10, -24, 24990,  48), IEQ_SPACES, IEQ_MAG_SPACES),
                new ZoomEntry("[-18, 18]", new Rect(10, -18, 24990,  36), IEQ_SPACES, IEQ_MAG_SPACES), 
                new ZoomEntry("[-15, 15]", new Rect(10, -15, 24990,  30), IEQ_SPACES, IEQ_MAG_SPACES), 
                new ZoomEntry("[-12, 12]", new Rect(10, -12, 24990,  24), IEQ_SPACES, IEQ_MAG_SPACES), 
                new ZoomEntry("[-42,  6]", new Rect(10, -42, 24990,  48), IEQ_SPACES, IEQ_MAG_SPACES),
            };

        /// <summary>
        /// Y is built the same way as in the magnitude table, for example -180 + 360 = 180 and -45
        /// + 90 = 45. The X range matches the magnitude zooms.
        /// </summary>
        private static readonly ZoomEntry[] m_PhaseZooms = new ZoomEntry[] 
            { 
                new ZoomEntry("[-180, 180]", new Rect(10, -180, 24990, 360), IEQ_SPACES, IEQ_PHASE_SPACES),
                new ZoomEntry("[-90, 90]", new Rect(10,  -90, 24990, 180), IEQ_SPACES, IEQ_PHASE_SPACES),
                new ZoomEntry("[-45, 45]", new Rect(10,  -45, 24990,  90), IEQ_SPACES, IEQ_PHASE_SPACES),
            };

        /// <summary>
        /// These are compile-time constants, so the static arrays above can use them even though
        /// they are declared later in the class.
        /// </summary>
        private const int IEQ_SPACES = 8;
        private const int IEQ_MAG_SPACES = 6;
        private const int IEQ_PHASE_SPACES = 9;

        #endregion
        #region Properties

        /// <summary>
        /// Exposes the static magnitude table as a ReadOnlyCollection, so callers can read the
        /// entries but not replace them.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> MagnitudeBoundsCollection
        {
            get
            {
                return m_MagnitudeZooms.AsReadOnly<ZoomEntry>();
            }
        }

        /// <summary>
        /// The phase counterpart of MagnitudeBoundsCollection, over m_PhaseZooms.
        /// </summary>
        public static ReadOnlyCollection<ZoomEntry> PhaseBoundsCollection
        {
            get
            {
                return m_PhaseZooms.AsReadOnly<ZoomEntry>();
            }
        }

        #endregion
        #region Constructor

        public LayerControl()
        {
            // Filters is set before InitializeComponent, so XAML bindings built there find a real,
            // empty collection rather than the shared Empty default.
            m_Filters = new SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filter>();
            Filters = m_Filters.AsReadOnlyObservable<DalroVio.Audio.Common.Equalizers.Filter>();

            InitializeComponent();

            // Both advisors are given gridContainer. One drop advisor instance is shared by all
            // seven drop targets below.
            IDragSourceAdvisor dsAdvisor = new EqualizerFilterDragAdvisor(gridContainer);
            IDropTargetAdvisor dtAdvisor = new EqualizerFilterDropAdvisor(gridContainer);

            // Drag&Drop
            DragDropManager.SetDragSourceAdvisor(gridContainer, dsAdvisor);

            // All sources as targets
            DragDropManager.SetDropTargetAdvisor(gridBackground, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEditableMagnitude, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEditablePhase, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEqualizersMagnitude, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(plotBoxEqualizersPhase, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(presenterChannelMagnitude, dtAdvisor);
            DragDropManager.SetDropTargetAdvisor(presenterChannelPhase, dtAdvisor);

            // The handler is subscribed last, so a DataContext change raised before this line is
            // not copied into m_Filters.
            DataContextChanged += OnDataContextChanged;
        }

        #endregion
        #region Nested Events

        /// <summary>
        /// Detaches from the old layer so its later changes no longer reach this control. It then
        /// builds a fresh copy: a DataContext that is null or not a Layer leaves Filters empty. For
        /// example, moving from a layer with 3 filters to a plain object leaves Filters with 0
        /// items.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Layer oldLayer = e.OldValue as Layer;
            if (oldLayer != null)
            {
                oldLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            Layer newLayer = e.NewValue as DalroVio.Audio.Common.Equalizers.Layer;
            // A new instance is created instead of calling Clear, so the view taken before this
            // change is left as it was, and Filters is reassigned at the end.
            m_Filters = new SimpleObservableCollection<DalroVio.Audio.Common.Equalizers.Filter>();
            if (newLayer != null)
            {
                m_Filters.AddRange(newLayer.Filters);
                // The subscription comes after AddRange, so the initial copy is not also delivered
                // through the event.
                newLayer.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }

            Filters = m_Filters.AsReadOnlyObservable<DalroVio.Audio.Common.Equalizers.Filter>();
        }

        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Applies a layer collection change to the private mirror. Reset clears everything and
            // re-reads the source; otherwise old items are removed before new ones are added, so a
            // Replace ends with the new item at the end of the mirror, not in its old slot.
            Action action = () =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        m_Filters.Clear();
                        // Reset carries no items, so the current contents are read from the
                        // sender, which must enumerate Filter objects or Cast throws. When queued,
                        // this read happens when the action runs, not when the event was raised.
                        m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<DalroVio.Audio.Common.Equalizers.Filter>());
                    }
                    else
                    {
                        // Remove takes out the first equal item. A Move event carries the item in
                        // both OldItems and NewItems, so the moved filter also ends up last.
                        if (e.OldItems != null)
                        {
                            foreach (DalroVio.Audio.Common.Equalizers.Filter f in e.OldItems)
                            {
                                m_Filters.Remove(f);
                            }
                        }
                        if (e.NewItems != null)
                        {
                            foreach (DalroVio.Audio.Common.Equalizers.Filter f in e.NewItems)
                            {
                                m_Filters.Add(f);
                            }
                        }
                    }
                };

            // A change raised on another thread is queued with BeginInvoke and applied later,
            // after this handler returns. A change on the UI thread is applied right away.
            if (Thread.CurrentThread != this.Dispatcher.Thread)
            {
                this.Dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Any mode other than Graphical takes the first branch, so every non-graphical value is
        /// shown like parametric mode.
        /// </summary>
        private void ChangeAppearanceByMode(DalroVio.Audio.Common.Equalizers.LayerMode mode)
        {
            if (mode != DalroVio.Audio.Common.Equalizers.LayerMode.Graphical)
            {
                // Outside graphical mode the button text offers graphical mode and the filter panels
                // are shown; the graphical branch mirrors this. Only the visible panels and the
                // text change with the mode.
                buttonLayerMode.Content = "Switch to graphical mode";

                stackPanelFilters.Visibility = System.Windows.Visibility.Visible;
                viewBoxFilters.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                buttonLayerMode.Content = "Switch to parametric mode";

                stackPanelFilters.Visibility = System.Windows.Visibility.Collapsed;
                viewBoxFilters.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public void AddFilter(DualRaisedCosineShelfType type, Point point)
        {
        }

        #endregion
        #region Commands

        #region RemoveFilter

        /// <summary>
        /// Enabled only when the control shows a Layer and the element that raised the command has
        /// a DualRaisedCosineShelfFilter as its DataContext. That filter is the one to remove.
        /// </summary>
        private void RemoveFilter_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            if (layer != null)
            {
                var control = e.OriginalSource as FrameworkElement;
                if (control != null)
                {
                    DualRaisedCosineShelfFilter filter = control.DataContext as DualRaisedCosineShelfFilter;
                    e.CanExecute = filter != null;
                }
                else
                {
                    e.CanExecute = false;
                    e.Handled = true;
                }
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The casts assume CanExecute's checks passed. The removal changes the Layer, and the
        /// change comes back into Filters through OnFiltersCollectionChanged.
        /// </summary>
        private void RemoveFilter_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            var control = (FrameworkElement)e.OriginalSource;
            DualRaisedCosineShelfFilter filter = control.DataContext as DualRaisedCosineShelfFilter;

            Layer layer = (Layer)DataContext;
            layer.Remove(filter);

            e.Handled = true;
        }

        #endregion
        #region RemoveAllFilters

        /// <summary>
        /// Count() is the LINQ extension, so it enumerates layer.Filters. The command is enabled
        /// with at least one filter.
        /// </summary>
        private void RemoveAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            if (layer != null && layer.Filters.Count() > 0)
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

        /// <summary>
        /// ToArray takes a snapshot, because Remove changes layer.Filters while the loop runs. The
        /// hard cast throws InvalidCastException for any filter that is not a
        /// DualRaisedCosineShelfFilter.
        /// </summary>
        private void RemoveAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Layer layer = (Layer)DataContext;

            foreach (DalroVio.Audio.Common.Equalizers.Filter filter in layer.Filters.ToArray())
            {
                DualRaisedCosineShelfFilter f = (DualRaisedCosineShelfFilter)filter;
                layer.Remove(f);
            }

            e.Handled = true;
        }
        #endregion
        #region RemoveAllFiltersButThis

        /// <summary>
        /// Uses the same gate as RemoveFilter, but marks the query handled in every branch.
        /// </summary>
        private void RemoveAllFiltersButThis_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            if (layer != null)
            {
                var control = e.OriginalSource as FrameworkElement;
                if (control != null)
                {
                    DualRaisedCosineShelfFilter filter = control.DataContext as DualRaisedCosineShelfFilter;
                    e.CanExecute = filter != null;
                    e.Handled = true;
                }
                else
                {
                    e.CanExecute = false;
                    e.Handled = true;
                }
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The filter that raised the command is kept and all others are removed. For example, with
        /// filters A, B and C and the command raised from B, A and C are removed and B stays.
        /// </summary>
        private void RemoveAllFiltersButThis_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var control = (FrameworkElement)e.OriginalSource;
            DualRaisedCosineShelfFilter filter = control.DataContext as DualRaisedCosineShelfFilter;

            Layer layer = (Layer)DataContext;

            foreach (DalroVio.Audio.Common.Equalizers.Filter f in layer.Filters.ToArray())
            {
                DualRaisedCosineShelfFilter df = (DualRaisedCosineShelfFilter)f;
                if (df != filter)
                {
                    layer.Remove(df);
                }
            }

            e.Handled = true;
        }
        #endregion
        #region DisableAllFilters

        /// <summary>
        /// Enabled only for a Layer with at least one filter, the same gate as the enable and
        /// remove-all commands.
        /// </summary>
        private void DisableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            e.CanExecute = layer != null && layer.Filters.Count() > 0;
            e.Handled = true;
        }

        /// <summary>
        /// Filters stay in the layer; only each filter's Enable editable state becomes false. The
        /// cast has the same requirement as in RemoveAllFilters_Executed.
        /// </summary>
        private void DisableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Layer layer = (Layer)DataContext;

            foreach (DalroVio.Audio.Common.Equalizers.Filter filter in layer.Filters.ToArray())
            {
                DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter f = (DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter)filter;
                f.Enable.EditableState = false;
            }

            e.Handled = true;
        }
        #endregion
        #region EnableAllFilters

        private void EnableAllFilters_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            e.CanExecute = layer != null && layer.Filters.Count() > 0;
            e.Handled = true;
        }

        /// <summary>
        /// The mirror of DisableAllFilters_Executed: it sets every filter's Enable editable state
        /// to true, and filters of another type throw on the cast.
        /// </summary>
        private void EnableAllFilters_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Layer layer = (Layer)DataContext;

            foreach (DalroVio.Audio.Common.Equalizers.Filter filter in layer.Filters.ToArray())
            {
                DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter f = (DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter)filter;
                f.Enable.EditableState = true;
            }

            e.Handled = true;
        }
        #endregion
        #region SwitchInputEQLayerMode

        /// <summary>
        /// Enabled only when this control shows a Layer; Execute depends on this for its cast.
        /// </summary>
        private void SwitchInputEQLayerMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Layer layer = DataContext as Layer;
            bool ok = layer != null;

            e.CanExecute = ok;
            e.Handled = true;
        }

        /// <summary>
        /// Toggles the mode: Graphical becomes Parametric, and any other mode becomes Graphical.
        /// </summary>
        private void SwitchInputEQLayerMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Layer layer = (Layer)DataContext;

            LayerMode newMode = layer.Mode.EditableState == LayerMode.Graphical ? LayerMode.Parametric : LayerMode.Graphical;

            // Confirmation is skipped only when the layer is already Graphical and has no filters.
            // For example, Graphical with 0 filters switches at once, while Parametric with 0
            // filters still asks.
            if (layer.Mode.EditableState == LayerMode.Parametric || layer.Filters.Count() > 0)
            {
                // The message box has Yes and No buttons with Yes as the default, and only a No
                // answer returns before the mode changes.
                if (System.Windows.MessageBox.Show(LocalizationManager.GetResource<string>(TextKeys.Instance.ConfirmSwitchLayerMode),
                    LocalizationManager.GetResource<string>(TextKeys.Instance.SwitchLayerModeQuestion),
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question,
                    System.Windows.MessageBoxResult.Yes, System.Windows.MessageBoxOptions.None) == System.Windows.MessageBoxResult.No)
                {
                    return;
                }
            }

            // The mode is changed on the Layer itself; this handler does not touch the button text
            // or the panel visibility.
            layer.SetMode(newMode);
        }
        #endregion
        #endregion
    }
}
