/*
 * Mirrors the layers of the Equalizer held by an EqualizerViewModel data context into a private
 * list, which is exposed through the read-only Layers dependency property. When HideReadOnlyLayers
 * is set, ReadOnlyLayer items are left out of that list. On each data context change the control
 * unhooks the old model's layer events and monitors, then builds a fresh list and fills it through
 * ReLoadLayers. ReLoadLayers also subscribes to the model's Layers.CollectionChanged, so later
 * changes are replayed on the dispatcher thread. Monitors on the model and on every other
 * equalizer are registered only while the control is loaded and visible.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Controls.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DalroVio.Audio.Controls
{
    /// <summary>
    /// Interaction logic for DynamicEqualizerControl.xaml
    /// </summary>
    public partial class DynamicEqualizerControl : Controls.BaseEqualizerControl
    {
        #region Layers

        /// <summary>
        /// Mutable backing list for Layers. It is replaced, not cleared, on each data context
        /// change, so Layers always gets a new read-only wrapper.
        /// </summary>
        SimpleObservableCollection<Layer> m_Layers = new SimpleObservableCollection<Layer>();

        /// <summary>
        /// The property key keeps Layers settable only inside this class. Its default is an empty
        /// read-only collection.
        /// </summary>
        static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly(nameof(Layers),
            typeof(SimpleReadOnlyObservableCollection<Layer>), typeof(DynamicEqualizerControl),
            new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Layer>.Empty,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<Layer> Layers
        {
            get { return (SimpleReadOnlyObservableCollection<Layer>)GetValue(LayersProperty); }
            private set { SetValue(LayersPropertyKey, value); }
        }
        #endregion

        #region HideReadOnlyLayers

        public static readonly DependencyProperty HideReadOnlyLayersProperty = DependencyProperty.Register(
            nameof(HideReadOnlyLayers), typeof(bool), typeof(DynamicEqualizerControl), new PropertyMetadata(false,
                onHideReadOnlyLayersChanged));

        public bool HideReadOnlyLayers
        {
            get { return (bool)GetValue(HideReadOnlyLayersProperty); }
            set { SetValue(HideReadOnlyLayersProperty, value); }
        }

        static void onHideReadOnlyLayersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DynamicEqualizerControl)d).onHideReadOnlyLayersChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Toggling the flag rebuilds the whole list, because OnLayersCollectionChanged filters
        /// only the items it adds and never re-checks existing ones.
        /// </summary>
        void onHideReadOnlyLayersChanged(bool oldValue, bool newValue)
        {
            ReLoadLayers(GetEqualizer() as Equalizer);
        }
        #endregion
		
        /// <summary>
        /// Taken from the new view model in OnDataContextChanged. It keeps its last value when the
        /// new data context is not an EqualizerViewModel.
        /// </summary>
        public SimpleObservableCollection<EqualizerWrapper> OtherEqualizersCollection { get; protected set; }

        public DynamicEqualizerControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        protected override void OnControlLoaded()
        {
            // ReLoadLayers ends with updateMonitor, so loading can also start the monitors.
            ReLoadLayers(GetEqualizer() as Equalizer);
            base.OnControlLoaded();
        }

        protected override void OnControlUnloaded()
        {
            base.OnControlUnloaded();
            stopMonitor(DataContext as EqualizerViewModel);
            IEqualizer equalizer = GetEqualizer();
            if (equalizer != null)
            {
                // Removed on unload; ReLoadLayers adds the handler back on the next load.
                equalizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
            }
        }

        void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is EqualizerViewModel oldEqualizerViewModel)
            {
                stopMonitor(oldEqualizerViewModel);
                if (oldEqualizerViewModel.Model != null)
                {
                    oldEqualizerViewModel.Model.Layers.CollectionChanged -= OnLayersCollectionChanged;
                }
            }
            if (e.NewValue is EqualizerViewModel newEqualizerViewModel)
            {
                // DataContext already holds the new view model here, so updateMonitor starts or
                // stops monitors for the new model.
                updateMonitor();
                OtherEqualizersCollection = newEqualizerViewModel.OtherEqualizersCollection;
                Equalizer equalizer = newEqualizerViewModel.Model;
                // A fresh list is created before ReLoadLayers fills it, and only then is Layers
                // pointed at its read-only wrapper.
                m_Layers = new SimpleObservableCollection<Layer>();
                ReLoadLayers(equalizer);
                Layers = m_Layers.AsReadOnlyObservable();
                tbControl1.SelectedIndex = 0;

            }
            else
            {
                // A data context that is not a view model leaves Layers empty. Any old monitors
                // were already stopped above.
                m_Layers = new SimpleObservableCollection<Layer>();
                Layers = m_Layers.AsReadOnlyObservable();
            }
        }

        /// <summary>
        /// Replays model changes: a Reset clears the list, and any other action removes OldItems
        /// and then appends NewItems. Added items go to the end regardless of the event's index, so
        /// a Move removes the item and re-appends it last.
        /// </summary>
        void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset) m_Layers.Clear();
                else
                {
                    if (e.OldItems != null)
                        foreach (Layer item in e.OldItems) m_Layers.Remove(item);
                    if (e.NewItems != null)
                        foreach (Layer item in e.NewItems)
                        {
                            if (!HideReadOnlyLayers ||
                                !(item is ReadOnlyLayer))
                                m_Layers.Add(item);
                        }
                }
            };
            // When posted to the dispatcher, the action runs later and reads HideReadOnlyLayers as
            // it is at that time.
            if (Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Unregisters "myEqView" on the model and "myEqView.others" on each other equalizer. It
        /// returns early on a null view model, a null model or a null collection, and casts each
        /// wrapper's Equalizer to Equalizer.
        /// </summary>
        void stopMonitor(EqualizerViewModel equalizerViewModel)
        {
            if (equalizerViewModel == null)
                return;
            Equalizer m = equalizerViewModel.Model;
            if (m == null)
                return;
            m.MonitorManager.UnregisterMonitor("myEqView");

            if (equalizerViewModel.OtherEqualizersCollection == null)
                return;
            foreach (EqualizerWrapper item in equalizerViewModel.OtherEqualizersCollection)
                ((Equalizer)item.Equalizer).MonitorManager.UnregisterMonitor("myEqView.others");
        }

        /// <summary>
        /// Counterpart of stopMonitor, registering the same two monitor names.
        /// </summary>
        void startMonitor(EqualizerViewModel equalizerViewModel)
        {
            if (equalizerViewModel == null)
                return;
            Equalizer m = equalizerViewModel.Model;
            if (m == null)
                return;
            m.MonitorManager.RegisterMonitor("myEqView");
            if (equalizerViewModel.OtherEqualizersCollection == null)
                return;
            foreach (EqualizerWrapper item in equalizerViewModel.OtherEqualizersCollection)
                ((Equalizer)item.Equalizer).MonitorManager.RegisterMonitor("myEqView.others");
        }

        private void updateMonitor()
        {
            // Monitors stay registered only while the control is both loaded and visible.
            if (!IsLoaded || !IsVisible)
            {
                stopMonitor(DataContext as EqualizerViewModel);
                return;
            }
            startMonitor(DataContext as EqualizerViewModel);

        }

        void ReLoadLayers(Equalizer equalizer)
        {
            // A null equalizer leaves the current list untouched.
            if (equalizer == null) return;
            if (m_Layers == null) return;
            // The selected tab is saved here and restored after the rebuild, because clearing and
            // refilling the list may move the selection.
            int selectedIndex = tbControl1.SelectedIndex;
            // Removing the handler before adding it keeps exactly one subscription, even though
            // this method runs on load, on flag changes and on data context changes.
            equalizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
            equalizer.Layers.CollectionChanged += OnLayersCollectionChanged;
            m_Layers.Clear();
            foreach (Layer item in equalizer.Layers.Cast<Layer>())
            {
                if (!HideReadOnlyLayers ||
                    !(item is ReadOnlyLayer))
                    m_Layers.Add(item);
            }
            updateMonitor();
            tbControl1.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// These overrides allow every reset and last-point operation unconditionally.
        /// </summary>
        protected override bool CanResetAllLayers()
        {
            return true;
        }

        protected override bool CanResetEqualizer()
        {
            return true;
        }

        protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
        {
            return true;
        }

        protected override IEqualizer GetEqualizer()
        {
            EqualizerViewModel equalizerViewModel = null;
            // Caliburn's Execute.OnUIThread runs the delegate on the UI thread and waits for it,
            // so DataContext can be read safely when GetEqualizer is called from another thread.
            Caliburn.Micro.Execute.OnUIThread(() =>
            {
                equalizerViewModel = DataContext as EqualizerViewModel;
            });
            if (equalizerViewModel != null)
                return equalizerViewModel.Model;
            return null;
        }

        protected override void OnControlIsVisibleChanged(bool oldValue, bool newValue)
        {
            base.OnControlIsVisibleChanged(oldValue, newValue);
            // Visibility changes start or stop the monitors through the same loaded-and-visible
            // check.
            updateMonitor();
        }
    }
}
