/*
 * Keeps a read-only, bindable copy of the filters of a DSP4PreOutputEqualizerLayer that is set as
 * DataContext. Whenever the DataContext changes, it unhooks from the previous layer, copies the
 * new layer's filters into a new private collection and listens for further changes. Those changes
 * are applied to the copy on the UI thread. A ComboBox selection handler writes one LockingType
 * into each copied filter.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DalroVio.Audio.Models.DSP4.PreOutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Extensions;


namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DSP4PreOutputFiltersLockingControl
        : UserControl
    {
        #region Fields

        /// <summary>
        /// Backing copy wrapped by Filters. It is swapped for a new instance, never cleared, when
        /// the DataContext changes.
        /// </summary>
        private SimpleObservableCollection<DSP4PreOutputEqualizerFilter> m_Filters;

        /// <summary>
        /// The key stays private, so outside code can read and bind Filters but cannot set it. The
        /// metadata default is the shared empty read-only collection.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Filters),
            typeof(SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter>),
            typeof(DSP4PreOutputFiltersLockingControl),
            new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter>.Empty));

        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        #endregion Fields


        #region Constructors

        public DSP4PreOutputFiltersLockingControl()
        {
            InitializeComponent();

            m_Filters = new SimpleObservableCollection<DSP4PreOutputEqualizerFilter>();
            // Assigning an empty wrapper here means bindings read an empty list, not null, before
            // any layer arrives.
            Filters = m_Filters.AsReadOnlyObservable();

            DataContextChanged += OnFiltersLockingControlDataContextChanged;
        }

        #endregion


        #region Properties

        public SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter> Filters
        {
            get => (SimpleReadOnlyObservableCollection<DSP4PreOutputEqualizerFilter>)GetValue(FiltersProperty);
            protected set => SetValue(FiltersPropertyKey, value);
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// A null DataContext, or one of another type, leaves the control with an empty Filters.
        /// The previous layer is still unsubscribed, so its events no longer reach this control.
        /// </summary>
        private void OnFiltersLockingControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldOutputLayer = e.OldValue as DSP4PreOutputEqualizerLayer;
            var newOutputLayer = e.NewValue as DSP4PreOutputEqualizerLayer;

            if (oldOutputLayer != null)
                oldOutputLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;

            // Replacing the collection, not clearing it, changes the Filters property value, which
            // makes bound views switch to the new wrapper.
            m_Filters = new SimpleObservableCollection<DSP4PreOutputEqualizerFilter>();

            if (newOutputLayer != null)
            {
                // Entries of the source that are not DSP4PreOutputEqualizerFilter are dropped by
                // OfType.
                m_Filters.AddRange(newOutputLayer.Filters.OfType<DSP4PreOutputEqualizerFilter>());
                newOutputLayer.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }

            Filters = m_Filters.AsReadOnlyObservable();
        }

        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                // Reset events have no OldItems or NewItems, so the whole mirror is cleared and
                // refilled from the source.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (DSP4PreOutputEqualizerFilter entity in e.OldItems)
                            m_Filters.Remove(entity);
                    }

                    // Additions go to the end of the copy regardless of the event's index. A Move
                    // or Replace therefore relocates the item to the last position.
                    if (e.NewItems != null)
                    {
                        foreach (DSP4PreOutputEqualizerFilter entity in e.NewItems)
                            m_Filters.Add(entity);
                    }
                }
                else
                {
                    m_Filters.Clear();
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).OfType<DSP4PreOutputEqualizerFilter>());
                }
            };

            // A change raised on a background thread is posted without waiting to the control's
            // Dispatcher. One raised on the UI thread is applied immediately.
            if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Applies the LockingType chosen in the ComboBox to the Locking.EditableState of each
        /// filter in the copy. Non-ComboBox senders do nothing.
        /// </summary>
        private void AllSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                var selectedLockingType = (LockingType) comboBox.SelectedItem;

                foreach (var filter in Filters)
                    filter.Locking.EditableState = selectedLockingType;
            }
        }

        #endregion Methods
    }
}
