/*
 * Mirrors the filters of a DSP4OutputEqualizerLayer DataContext into a private collection, exposed
 * read-only as Filters for binding. On each DataContext change the control detaches from the old
 * layer, rebuilds the mirror from the new layer and subscribes to that layer's filter changes.
 * Those changes are then replayed onto the mirror on the dispatcher thread. A ComboBox handler
 * pushes a chosen LockingType into every mirrored filter.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Extensions;


namespace DalroVio.Audio.Models.DSP4.UI
{
    public partial class DSP4FiltersLockingControl
        : UserControl
    {
        #region Fields

        /// <summary>
        /// Writable mirror behind Filters. Each DataContext change replaces it rather than clearing
        /// it, so Filters always wraps the current instance.
        /// </summary>
        private SimpleObservableCollection<DSP4OutputEqualizerFilter> m_Filters;

        /// <summary>
        /// Registered read-only, so only this class can assign Filters through the key. Until the
        /// constructor runs, the value is the shared empty read-only collection.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Filters),
            typeof(SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter>),
            typeof(DSP4FiltersLockingControl),
            new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter>.Empty));

        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        #endregion Fields


        #region Constructors

        public DSP4FiltersLockingControl()
        {
            InitializeComponent();

            m_Filters = new SimpleObservableCollection<DSP4OutputEqualizerFilter>();
            Filters = m_Filters.AsReadOnlyObservable();

            DataContextChanged += OnFiltersLockingControlDataContextChanged;
        }

        #endregion


        #region Properties

        public SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter> Filters
        {
            get => (SimpleReadOnlyObservableCollection<DSP4OutputEqualizerFilter>)GetValue(FiltersProperty);
            protected set => SetValue(FiltersPropertyKey, value);
        }

        #endregion Properties


        #region Methods

        /// <summary>
        /// A DataContext that is not a DSP4OutputEqualizerLayer counts as no layer. The old
        /// subscription is still removed, and Filters becomes an empty collection.
        /// </summary>
        private void OnFiltersLockingControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldOutputLayer = e.OldValue as DSP4OutputEqualizerLayer;
            var newOutputLayer = e.NewValue as DSP4OutputEqualizerLayer;

            if (oldOutputLayer != null)
                oldOutputLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;

            // A fresh collection is built instead of clearing the old one, so the Filters value
            // itself changes and bound views pick up the new wrapper.
            m_Filters = new SimpleObservableCollection<DSP4OutputEqualizerFilter>();

            if (newOutputLayer != null)
            {
                m_Filters.AddRange(newOutputLayer.Filters.OfType<DSP4OutputEqualizerFilter>());
                newOutputLayer.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }

            Filters = m_Filters.AsReadOnlyObservable();
        }

        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                // Reset carries no item lists, so the mirror is emptied and refilled instead.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (DSP4OutputEqualizerFilter entity in e.OldItems)
                            m_Filters.Remove(entity);
                    }

                    // New items are appended rather than inserted at NewStartingIndex. After a
                    // Replace or Move, the item therefore sits at the end of the mirror.
                    if (e.NewItems != null)
                    {
                        foreach (DSP4OutputEqualizerFilter entity in e.NewItems)
                            m_Filters.Add(entity);
                    }
                }
                else
                {
                    m_Filters.Clear();
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).OfType<DSP4OutputEqualizerFilter>());
                }
            };

            // Events raised off the UI thread are queued asynchronously to the dispatcher, while
            // events on the UI thread are applied at once.
            if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Sets Locking.EditableState on every filter currently in the mirror to the LockingType
        /// selected in the sending ComboBox. Any other sender is ignored.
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
