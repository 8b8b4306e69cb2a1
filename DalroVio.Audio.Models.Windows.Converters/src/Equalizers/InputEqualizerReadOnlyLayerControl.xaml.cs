/*
 * Code-behind for a read-only input equalizer layer view. It keeps a local mirror of the bound
 * layer's filter collection and exposes it through the read-only Filters dependency property. Each
 * DataContext change unhooks the old layer's CollectionChanged, builds a new mirror from the new
 * layer and subscribes to it. Later collection events are replayed onto the mirror on the
 * dispatcher thread. The control also attaches chart tooltips to its three rulers, and a click on
 * a ruler bar opens a range settings view for the enclosing equalizer control's bounds.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows;
using Filter = DalroVio.Audio.Models.Equalizers.Filter;

namespace DalroVio.Audio.Models.Windows.Equalizers
{
    public partial class InputEqualizerReadOnlyLayerControl
    {
        #region Fields&Props

        // ReSharper disable once InconsistentNaming
        private const int IEQ_SPACES = 8;
        // ReSharper disable once InconsistentNaming
        private const int IEQ_MAG_SPACES = 6;
        /// <summary>
        /// OnRulerBarClicked passes this constant and the two above it unchanged to
        /// RangeSettingsViewModel.
        /// </summary>
        private const int IEQ_PHASE_SPACES = 9;

        /// <summary>
        /// This mutable mirror is owned by the control and replaced on every DataContext change,
        /// and Filters wraps the current instance. Events are applied to it only on the dispatcher
        /// thread.
        /// </summary>
        private SimpleObservableCollection<Filter> m_Filters = new SimpleObservableCollection<Filter>();


        /// <summary>
        /// A shared empty collection, used both as the property default and as the value assigned
        /// on every DataContext change.
        /// </summary>
        private static readonly SimpleReadOnlyObservableCollection<EqualizerWrapper> m_EqualizersEmptyCollection =
            new SimpleObservableCollection<EqualizerWrapper>().AsReadOnlyObservable();

        /// <summary>
        /// Registered as read-only, so only code holding the key can set the value, while bindings
        /// can still read it.
        /// </summary>
        private static readonly DependencyPropertyKey OtherEqualizersCollectionPropertyKey =
            DependencyProperty.RegisterReadOnly("OtherEqualizersCollection",
                typeof(SimpleReadOnlyObservableCollection<EqualizerWrapper>), typeof(InputEqualizerReadOnlyLayerControl),
                new UIPropertyMetadata(m_EqualizersEmptyCollection));

        public static readonly DependencyProperty OtherEqualizersCollectionProperty =
            OtherEqualizersCollectionPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<EqualizerWrapper> OtherEqualizersCollection
        {
            get { return (SimpleReadOnlyObservableCollection<EqualizerWrapper>)GetValue(OtherEqualizersCollectionProperty); }
            private set { SetValue(OtherEqualizersCollectionPropertyKey, value); }
        }

        /// <summary>
        /// AffectsRender responds only when a new collection instance is assigned. Adds and removes
        /// inside the collection do not pass through this property.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly("Filters",
            typeof(SimpleReadOnlyObservableCollection<Filter>), typeof(InputEqualizerReadOnlyLayerControl),
            new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Filter>.Empty,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<Filter> Filters
        {
            get { return (SimpleReadOnlyObservableCollection<Filter>)GetValue(FiltersProperty); }
            private set { SetValue(FiltersPropertyKey, value); }
        }
        #endregion Fields&Props

        #region Constructors

        /// <summary>
        /// The tooltips are registered after InitializeComponent because that call creates the
        /// ruler fields they refer to.
        /// </summary>
        public InputEqualizerReadOnlyLayerControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            ChartInfoTooltip.RegisterChartInfoProvider(rulerOctavesScale, "Freq.: {{X}}Hz");
            ChartInfoTooltip.RegisterChartInfoProvider(rulerMagnitudeScale, "Mag.: {{Y}}dB", 1);
            ChartInfoTooltip.RegisterChartInfoProvider(rulerPhaseScale, "Phase: {{Y}}°");
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as IInputEqualizerReadOnlyLayer;

            if (oldModel != null)
            {
                // Unsubscribing keeps the old layer's later changes out of the new mirror.
                oldModel.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            var newModel = e.NewValue as IInputEqualizerReadOnlyLayer;

            // The mirror is rebuilt from nothing, so a DataContext that is not a layer, including
            // null, leaves it empty.
            m_Filters = new SimpleObservableCollection<Filter>();

            if (newModel != null)
            {
                // The items are copied before subscribing. Cast<Filter> throws if the layer holds
                // filters of any other type.
                m_Filters.AddRange(newModel.Filters.Cast<Filter>());
                newModel.Filters.CollectionChanged += OnFiltersCollectionChanged;
                OtherEqualizersCollection = m_EqualizersEmptyCollection;
            }
            else
            {
                OtherEqualizersCollection = m_EqualizersEmptyCollection;
            }

            // Filters is reassigned last, so the property changes once, with the mirror already
            // filled.
            Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// The event can arrive on any thread, and its handling is moved to the dispatcher below.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            System.Action code = () =>
            {
                // Reset carries no item lists, so the mirror is cleared and refilled from the
                // items left in the model.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    // Replace events carry both lists and are handled as a remove followed by an
                    // add. Removal is by item equality.
                    if (e.OldItems != null)
                    {
                        foreach (Filter oldItem in e.OldItems)
                        {
                            m_Filters.Remove(oldItem);
                        }
                    }

                    // Added items go to the end, not to NewStartingIndex, so after an insert or a
                    // move the mirror's order can differ from the layer's.
                    if (e.NewItems != null)
                    {
                        foreach (Filter newItem in e.NewItems)
                        {
                            m_Filters.Add(newItem);
                        }
                    }
                }
                else
                {
                    m_Filters.Clear();
                    // When queued through BeginInvoke, this reads the sender's contents at run
                    // time rather than at the moment the event was raised.
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).Cast<Filter>());
                }
            };

            // Off the UI thread the update is queued and runs later without waiting. On the UI
            // thread it runs at once, in order with the event.
            if (Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(code);
            }
            else
            {
                code();
            }
        }
        #endregion Constructors

        #region Support Functions

        private void OnRulerBarClicked(object sender, MouseButtonEventArgs e)
        {
            // With no BaseEqualizerControl ancestor there are no bounds to edit, so the click is
            // ignored.
            var equalizerControl = this.FindParent<BaseEqualizerControl>();

            if (equalizerControl == null)
            {
                return;
            }

            // The view model starts from the parent control's current magnitude and phase bounds
            // and the three constants above.
            var viewModel = new RangeSettingsViewModel(equalizerControl.MagnitudeBounds, equalizerControl.PhaseBounds,
                IEQ_SPACES, IEQ_MAG_SPACES, IEQ_PHASE_SPACES, true);

            // The window manager comes from the Caliburn.Micro IoC container, and this control is
            // passed along with the view model.
            var manager = IoC.Get<IWindowManagerEx>();
            manager.ShowViewFromViewModel(this, viewModel);
        }

        #endregion Support Functions
    }
}
