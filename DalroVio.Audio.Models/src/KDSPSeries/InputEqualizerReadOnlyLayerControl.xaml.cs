/*
 * Shows a read-only input equalizer layer in a chart control. The control keeps its own copy of
 * the layer's filters and a list of the other channels' input equalizers. When the data context
 * changes, handlers on the old layer's filter collection are detached, the copy is rebuilt from
 * the new layer, and both read-only dependency properties are set again. Later changes to the
 * layer's filters reach the copy through one handler, which always applies them on the UI thread.
 * Clicking a ruler opens a range settings dialog for the enclosing equalizer control.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Controls.Controls;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BaseEqualizerControl = DalroVio.Audio.Controls.Controls.BaseEqualizerControl;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class InputEqualizerReadOnlyLayerControl
    {
        /// <summary>
        /// Shared empty default for OtherEqualizersCollection. It is also reused whenever no layer
        /// is bound, so resetting needs no new allocation.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<EqualizerWrapper> m_EqualizersEmptyCollection
            = new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();

        private static readonly DependencyPropertyKey OtherEqualizersCollectionPropertyKey
            = DependencyProperty.RegisterReadOnly(
                nameof(OtherEqualizersCollection),
                typeof(SimpleReadOnlyObservableCollection<EqualizerWrapper>),
                typeof(InputEqualizerReadOnlyLayerControl),
                new UIPropertyMetadata(m_EqualizersEmptyCollection));

        public static readonly DependencyProperty OtherEqualizersCollectionProperty
            = OtherEqualizersCollectionPropertyKey.DependencyProperty;

        /// <summary>
        /// AffectsRender makes WPF re-render the control whenever Filters is given a new
        /// collection, which happens on each data context change.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey
            = DependencyProperty.RegisterReadOnly(
                nameof(Filters),
                typeof(SimpleReadOnlyObservableCollection<Filter>),
                typeof(InputEqualizerReadOnlyLayerControl),
                new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Filter>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FiltersProperty
            = FiltersPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<EqualizerWrapper> OtherEqualizersCollection
        {
            get => (SimpleReadOnlyObservableCollection<EqualizerWrapper>)GetValue(OtherEqualizersCollectionProperty);
            private set => SetValue(OtherEqualizersCollectionPropertyKey, value);
        }

        public SimpleReadOnlyObservableCollection<Filter> Filters
        {
            get => (SimpleReadOnlyObservableCollection<Filter>)GetValue(FiltersProperty);
            private set => SetValue(FiltersPropertyKey, value);
        }

        /// <summary>
        /// Passed unchanged, in this order, to RangeSettingsViewModel in OnRulerBarClicked.
        /// </summary>
        private const int IEQ_SPACES = 8;
        private const int IEQ_MAG_SPACES = 6;
        private const int IEQ_PHASE_SPACES = 9;

        /// <summary>
        /// Writable copy behind the read-only Filters view. It is replaced rather than cleared on
        /// each data context change, and only OnDataContextChanged and OnFiltersCollectionChanged
        /// modify it.
        /// </summary>
        private SimpleObservableCollection<Filter> m_Filters;

        public InputEqualizerReadOnlyLayerControl()
        {
            // Created before InitializeComponent so the field is not null before the first data
            // context change.
            m_Filters = new SimpleObservableCollection<Filter>();

            InitializeComponent();
            DataContextChanged += OnDataContextChanged;

            // Registers one tooltip text per ruler: the octave ruler shows the X value, and the
            // magnitude and phase rulers show the Y value.
            ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz");
            ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°");
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handlers are removed before m_Filters is replaced; otherwise events from the old
            // layer would keep editing the new copy.
            if (e.OldValue is KDSPInputEqualizerReadOnlyLayer oldReadonlyLayer)
            {
                oldReadonlyLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            if (e.OldValue is IInputEqualizerReadOnlyLayer oldLayer)
            {
                oldLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            var dataContext = e.NewValue as KDSPInputEqualizerReadOnlyLayer;
            var layer = e.NewValue as IInputEqualizerReadOnlyLayer;

            // A new copy instead of Clear, so the previous Filters view keeps its old contents and
            // the chart receives a new reference to bind to.
            m_Filters = new SimpleObservableCollection<Filter>();
            if (dataContext != null)
            {
                // The direct cast throws InvalidCastException if the layer's Equalizer is not a
                // KDSPInputEqualizer.
                var channel = ((KDSPInputEqualizer)dataContext.Equalizer).Channel;
                var otherEqualizersCollection = new SimpleObservableCollection<EqualizerWrapper>();
                // Gathers every KDSP channel of every KDSP module in the same amplifier except the
                // current one. For example, two modules with four channels each give seven
                // wrappers.
                foreach (var otherChannel in channel.Module.Amplifier.Modules
                                                          .OfType<KDSPModule>()
                                                          .SelectMany(module => module.Channels.OfType<KDSPChannel>()
                                                                                               .Where(otherChannel => otherChannel != channel)))
                {
                    otherEqualizersCollection.Add(new EqualizerWrapper(otherChannel.InputEqualizer, false, false, true));
                }

                // Existing items are copied first because the handler only applies deltas, so it
                // needs an already filled copy to work from.
                m_Filters.AddRange(dataContext.Filters.Cast<Filter>());
                dataContext.Filters.CollectionChanged += OnFiltersCollectionChanged;

                OtherEqualizersCollection = otherEqualizersCollection.AsReadOnlyObservable();
            }

            if (layer != null)
            {
                var filters = layer.Filters;
                layer.Filters.CollectionChanged += OnFiltersCollectionChanged;

                m_Filters.AddRange(filters.Cast<Filter>());
            }
            else
            {
                // Without an IInputEqualizerReadOnlyLayer, the other-equalizers list falls back to
                // the shared empty list.
                OtherEqualizersCollection = m_EqualizersEmptyCollection;
            }

            // Filters is set again even when the new context is not a layer; in that case it
            // points at an empty copy.
            Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// Mirrors changes from the layer's collection into m_Filters. On Reset the mirror is
        /// cleared and refilled from the layer's collection. A Replace removes the
        /// old items and then appends the new ones at the end.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The work may run later on the dispatcher, so a Reset reads the sender's contents at
            // the time it executes, not when the event fired.
            var action = new Action(() =>
            {
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (Filter filter in e.OldItems)
                        {
                            // Positions are not kept. A Move lists the item in both OldItems and
                            // NewItems, so it is taken out here and appended at the end.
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
                    // The sender is the collection that raised the event; if it is not enumerable,
                    // the copy stays empty after a Reset.
                    if (sender is System.Collections.IEnumerable source)
                    {
                        m_Filters.AddRange(source.Cast<Filter>());
                    }
                }
            });

            // Collection events may be raised off the UI thread. BeginInvoke queues the update
            // asynchronously, so m_Filters, which backs a bound property, is only changed on the
            // dispatcher thread.
            if (Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            // The dialog works on the nearest BaseEqualizerControl ancestor; if there is none, the
            // click is ignored.
            var baseEqualizer = this.FindParent<BaseEqualizerControl>();
            if (baseEqualizer is null)
                return;

            // Passes the parent control's current magnitude and phase bounds, the three spacing
            // constants and a true flag.
            var containingViewModel = new RangeSettingsViewModel(baseEqualizer.MagnitudeBounds, baseEqualizer.PhaseBounds, IEQ_SPACES, IEQ_MAG_SPACES, IEQ_PHASE_SPACES, true);
            // The window manager is resolved from the Caliburn.Micro IoC container at click time
            // and is given this control along with the view model.
            var windowManager = IoC.Get<IWindowManagerEx>();
            windowManager.ShowViewFromViewModel(this, containingViewModel);
        }
    }
}
