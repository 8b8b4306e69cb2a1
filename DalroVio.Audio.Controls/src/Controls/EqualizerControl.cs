/*
 * A WPF equalizer view mirrors the layers of the EqualizerViewModel in its DataContext into a
 * private observable list and exposes it as the read-only Layers property. Its DataContext, load,
 * unload and visibility events rebuild or clear that list, and changes to the model's layer
 * collection patch it. The list honors two switches: hiding read-only layers, and grouping linked
 * read-only layers into one MergedReadOnlyLayer per source equalizer. Monitors named "myEqView"
 * and "myEqView.others" are registered on the model and its other equalizers only while the
 * control is loaded and visible.
 */
namespace DalroVio.Audio.Controls
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Audio.Common.Equalizers;
    using Audio.Common.Equalizers.Interfaces;
    using Audio.Common.Windows.ViewModels;
    using Collections.ObjectModel;
    using DalroVio.Extensions;
    using DalroVio.Windows.Input;

    /// <summary>
    /// Interaction logic for EqualizerControl.xaml
    /// </summary>
    public partial class EqualizerControl
    {
        /// <summary>
        /// Holds the MergedReadOnlyLayer wrappers this control built, apart from m_layers, so
        /// unloadLayers hands only those to TryDisposeAllThenClear and not the model's own layers.
        /// </summary>
        private readonly List<ILayer> m_addedMergeLayers;
        /// <summary>
        /// The mutable backing list; outside code sees it only through the read-only Layers view
        /// made in the constructor.
        /// </summary>
        private readonly SimpleObservableCollection<ILayer> m_layers;
        /// <summary>
        /// Tab index saved on unload and restored, clamped, on the next load.
        /// </summary>
        private int m_lastIndex;
        /// <summary>
        /// Registered read-only, so only this class can set Layers through the key; it defaults to
        /// an empty collection until the constructor replaces it.
        /// </summary>
        private static readonly DependencyPropertyKey m_layersPropertyKey = DependencyProperty.RegisterReadOnly("Layers", typeof(IReadOnlyObservableList<ILayer>), typeof(EqualizerControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<ILayer>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty LayersProperty = m_layersPropertyKey.DependencyProperty;

        public static readonly DependencyProperty HideReadOnlyLayersProperty = DependencyProperty.Register("HideReadOnlyLayers", typeof(bool), typeof(EqualizerControl), new PropertyMetadata(false, onHideReadOnlyLayersChanged));

        /// <summary>
        /// Set only by layers_CollectionChanged through the private setter.
        /// </summary>
        private static readonly DependencyPropertyKey m_firstLayerPropertyKey = DependencyProperty.RegisterReadOnly("FirstLayer", typeof(ILayer), typeof(EqualizerControl), new PropertyMetadata());
        public static readonly DependencyProperty FirstLayerProperty = m_firstLayerPropertyKey.DependencyProperty;

        public static readonly DependencyProperty GroupReadOnlyLinkedLayersProperty = DependencyProperty.Register("GroupReadOnlyLinkedLayers", typeof(bool), typeof(EqualizerControl), new PropertyMetadata(false, onGroupReadOnlyLinkedLayersChanged));

        /// <summary>
        /// Gets the first layer
        /// </summary>
        public ILayer FirstLayer
        {
            get => (ILayer)GetValue(FirstLayerProperty);
            private set => SetValue(m_firstLayerPropertyKey, value);
        }

        public bool GroupReadOnlyLinkedLayers
        {
            get => (bool)GetValue(GroupReadOnlyLinkedLayersProperty);
            set => SetValue(GroupReadOnlyLinkedLayersProperty, value);
        }

        public bool HideReadOnlyLayers
        {
            get => (bool)GetValue(HideReadOnlyLayersProperty);
            set => SetValue(HideReadOnlyLayersProperty, value);
        }

        public IReadOnlyObservableList<ILayer> Layers
        {
            get => (IReadOnlyObservableList<ILayer>)GetValue(LayersProperty);
            private set => SetValue(m_layersPropertyKey, value);
        }

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(EqualizerControl), new PropertyMetadata(""));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }


        public EqualizerControl()
        {
            m_layers = new SimpleObservableCollection<ILayer>();
            m_addedMergeLayers = new List<ILayer>();
            // The list must be created and wrapped before InitializeComponent so XAML bindings to
            // Layers find the real list.
            Layers = m_layers.AsReadOnlyObservable();
            Layers.CollectionChanged += layers_CollectionChanged;
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Keeps FirstLayer on the first entry, or null when the list is empty.
        /// </summary>
        private void layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FirstLayer = Layers.FirstOrDefault();
        }

        /// <summary>
        /// Stops monitors and unsubscribes from the old view model before touching the new one, so
        /// the old model no longer calls into this control.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVM = e.OldValue as EqualizerViewModel;
            stopMonitor(oldVM);
            if (oldVM?.Model != null)
            {
                oldVM.Model.Layers.CollectionChanged -= OnLayersCollectionChanged;
            }

            var equalizerViewModel = e.NewValue as EqualizerViewModel;
            if (equalizerViewModel == null)
            {
                // Any other DataContext, including null, leaves the control with an empty list.
                m_layers.Clear();
                return;
            }

            updateMonitor();

            OtherEqualizersCollection = equalizerViewModel.OtherEqualizersCollection.AsReadOnlyObservable();
            {
                var equalizer = equalizerViewModel.Model;

                // reLoadLayers also subscribes to the new model's layer changes; the tab is then
                // reset to 0, overriding the index reLoadLayers restored.
                reLoadLayers(equalizer);
                TbControl1.SelectedIndex = 0;
            }

            // The view model changed, so the three commands are asked to re-query whether they can
            // run.
            ResetEqualizerCommand.TryRaiseCanExecuteChanged();
            DisableAllFiltersCommand.TryRaiseCanExecuteChanged();
            ResetAllLayersCommand.TryRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Keeps m_layers in step with the model's layer collection, which may raise events off the
        /// UI thread.
        /// </summary>
        private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            void act()
            {
                switch (e.Action)
                {
                    // Moves are ignored, so m_layers keeps its own order.
                    case NotifyCollectionChangedAction.Move: break;
                    case NotifyCollectionChangedAction.Reset:
                        {
                            // A reset can't be patched item by item, so the whole list is rebuilt.
                            var equalizer = GetEqualizer();
                            if (equalizer != null)
                            {
                                reLoadLayers(equalizer);
                            }
                        }
                        break;
                    default:
                        // With grouping on and read-only layers shown, merged entries depend on
                        // the whole set of linked layers, so a full rebuild replaces patching; a
                        // null equalizer makes reLoadLayers return at once.
                        if (GroupReadOnlyLinkedLayers && !HideReadOnlyLayers)
                        {
                            reLoadLayers(GetEqualizer());
                            break;
                        }

                        if (e.OldItems != null)
                        {
                            foreach (var l in e.OldItems.OfType<ILayer>())
                            {
                                m_layers.Remove(l);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            foreach (var l in e.NewItems.OfType<ILayer>())
                            {
                                // New layers are appended at the end of m_layers, skipping
                                // read-only ones when they are hidden, matching the filter in
                                // reLoadLayers.
                                if (HideReadOnlyLayers && l is IReadOnlyLayer)
                                {
                                    continue;
                                }

                                m_layers.Add(l);
                            }
                        }
                        break;
                }
            }

            // m_layers feeds UI bindings, so work from another thread is queued to the dispatcher
            // with BeginInvoke and runs later; on the UI thread it runs at once.
            if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(new System.Action(act));
                return;
            }
            act();
        }

        /// <summary>
        /// Static dependency-property callbacks forward to the virtual instance handlers so
        /// subclasses can override the response.
        /// </summary>
        private static void onGroupReadOnlyLinkedLayersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EqualizerControl)d).OnGroupReadOnlyLinkedLayersChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private static void onHideReadOnlyLayersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EqualizerControl)d).OnHideReadOnlyLayersChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Rebuilds m_layers from the equalizer, keeping the selected tab where possible.
        /// </summary>
        private void reLoadLayers(IEqualizer equalizer)
        {
            if (equalizer == null || m_layers == null)
            {
                return;
            }

            var lastIndex = TbControl1.SelectedIndex;
            // Removing before adding leaves exactly one subscription from this code, however often
            // a reload runs.
            equalizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
            equalizer.Layers.CollectionChanged += OnLayersCollectionChanged;

            unloadLayers();
            var mergedLayers = new Dictionary<IEqualizer, List<Layer>>();
            foreach (var layer in equalizer.Layers)
            {
                if (HideReadOnlyLayers && layer is IReadOnlyLayer)
                {
                    continue;
                }

                // Only linked read-only layers that are also concrete Layer objects are grouped,
                // keyed by the equalizer of their source layer; other linked layers are listed on
                // their own.
                if (GroupReadOnlyLinkedLayers)
                {
                    if (layer is ILinkedReadOnlyLayer linkedLayer)
                    {
                        if (linkedLayer is Layer myLayer)
                        {
                            if (!mergedLayers.TryGetValue(linkedLayer.LinkSourceLayer.Equalizer, out var layers))
                            {
                                mergedLayers[linkedLayer.LinkSourceLayer.Equalizer] = layers = new List<Layer>();
                            }
                            layers.Add(myLayer);
                            continue;
                        }
                    }
                }

                m_layers.Add(layer);
            }

            // Example: layers A, L1 and L2 linked from equalizer X, and L3 linked from Y, give A,
            // then one merged entry for X holding L1 and L2 and one for Y holding L3.
            foreach (var kv in mergedLayers)
            {
                var mergedLayer = new MergedReadOnlyLayer(kv.Value.ToArray(), "Layer", "Merged", equalizer);
                m_addedMergeLayers.Add(mergedLayer);
                m_layers.Add(mergedLayer);
            }

            updateMonitor();
            // Clamps the old index into range: index 5 with 3 layers gives min(5, 2) = 2; with no
            // layers, min(5, -1) = -1 becomes 0.
            TbControl1.SelectedIndex = (System.Math.Max(System.Math.Min(lastIndex, Layers.Count - 1), 0));
        }

        private void startMonitor(EqualizerViewModel equalizerViewModel)
        {
            if (equalizerViewModel == null)
            {
                return;
            }

            var eq = equalizerViewModel.Model;
            if (eq == null)
            {
                return;
            }

            // Registers on the model, then, if there are other equalizers, on each of them; each
            // Equalizer member must be castable to Equalizer or the cast throws.
            eq.MonitorManager.RegisterMonitor("myEqView");
            if (equalizerViewModel.OtherEqualizersCollection == null)
            {
                return;
            }

            foreach (var otherEqw in equalizerViewModel.OtherEqualizersCollection)
            {
                ((Equalizer)otherEqw.Equalizer).MonitorManager.RegisterMonitor("myEqView.others");
            }
        }

        /// <summary>
        /// Mirrors startMonitor with the same names and null checks, unregistering instead.
        /// </summary>
        private void stopMonitor(EqualizerViewModel equalizerViewModel)
        {
            if (equalizerViewModel == null)
            {
                return;
            }

            var eq = equalizerViewModel.Model;
            if (eq == null)
            {
                return;
            }

            eq.MonitorManager.UnregisterMonitor("myEqView");
            if (equalizerViewModel.OtherEqualizersCollection == null)
            {
                return;
            }

            foreach (var otherEqw in equalizerViewModel.OtherEqualizersCollection)
            {
                ((Equalizer)otherEqw.Equalizer).MonitorManager.UnregisterMonitor("myEqView.others");
            }
        }

        private void unloadLayers()
        {
            m_layers.Clear();
            m_addedMergeLayers.TryDisposeAllThenClear();
        }

        /// <summary>
        /// Monitors run only while the control is both loaded and visible; otherwise they are
        /// stopped for the current view model.
        /// </summary>
        private void updateMonitor()
        {
            if (!IsLoaded || !IsVisible)
            {
                stopMonitor(DataContext as EqualizerViewModel);
                return;
            }
            startMonitor(DataContext as EqualizerViewModel);
        }

        /// <summary>
        /// Returns true for every equalizer and flag combination.
        /// </summary>
        protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
        {
            return true;
        }

        /// <summary>
        /// Reads DataContext through Caliburn.Micro's UI-thread helper so it can be called from the
        /// background-thread collection handlers; returns null when the DataContext is not an
        /// EqualizerViewModel.
        /// </summary>
        protected override IEqualizer GetEqualizer()
        {
            EqualizerViewModel equalizerViewModel = null;
            Caliburn.Micro.Execute.OnUIThread(()=> {
                 equalizerViewModel = this.DataContext as EqualizerViewModel;
            });
            return equalizerViewModel?.Model;
        }

        protected override void OnControlIsVisibleChanged(bool oldValue, bool newValue)
        {
            base.OnControlIsVisibleChanged(oldValue, newValue);
            updateMonitor();
        }

        protected override void OnControlLoaded()
        {
            reLoadLayers(GetEqualizer());
            // After the reload, the index saved at unload is restored, clamped as in reLoadLayers.
            TbControl1.SelectedIndex = (System.Math.Max(System.Math.Min(m_lastIndex, Layers.Count - 1), 0));
            base.OnControlLoaded();
        }

        protected override void OnControlUnloaded()
        {
            base.OnControlUnloaded();
            // The index is saved before unloadLayers clears the list, which would otherwise lose
            // the selection.
            m_lastIndex = TbControl1.SelectedIndex;
            stopMonitor(DataContext as EqualizerViewModel);

            var equalizer = GetEqualizer();
            if (equalizer != null)
            {
                equalizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
            }
            unloadLayers();
        }

        /// <summary>
        /// Both display switches change which layers are listed or merged, so each forces a full
        /// rebuild.
        /// </summary>
        protected virtual void OnGroupReadOnlyLinkedLayersChanged(bool oldValue, bool newValue)
        {
            reLoadLayers(GetEqualizer());
        }

        protected virtual void OnHideReadOnlyLayersChanged(bool oldValue, bool newValue)
        {
            reLoadLayers(GetEqualizer());
        }
    }
}
