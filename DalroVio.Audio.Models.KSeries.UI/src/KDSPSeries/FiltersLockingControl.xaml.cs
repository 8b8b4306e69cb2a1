/*
 * Mirrors the KDSPOutputEqualizerFilter items of a KDSPOutputEqualizerLayer DataContext into a
 * private collection, which XAML sees only through the read-only Filters wrapper. A DataContext
 * change unhooks the old layer, builds a fresh mirror and hooks the new layer's CollectionChanged.
 * That handler then applies each later change to the mirror. Choosing an entry in the combo box
 * writes that LockingType to every mirrored filter.
 */
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using Caliburn.Micro;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for FiltersLockingControl.xaml
    /// </summary>
    public partial class FiltersLockingControl : UserControl
    {
        #region Filters
        /// <summary>
        /// Defaults to a shared empty collection, and the constructor replaces it at once.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey =
             DependencyProperty.RegisterReadOnly(nameof(Filters), typeof(SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>), typeof(FiltersLockingControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>.Empty));
        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        public SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter> Filters
        {
            get { return (SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>)GetValue(FiltersProperty); }
            protected set { SetValue(FiltersPropertyKey, value); }
        }
        #endregion

        /// <summary>
        /// The only writable reference to the mirror, and Filters wraps whichever instance is
        /// current.
        /// </summary>
        private SimpleObservableCollection<KDSPOutputEqualizerFilter> m_Filters;

        public FiltersLockingControl()
        {
            InitializeComponent();
            m_Filters = new SimpleObservableCollection<KDSPOutputEqualizerFilter>();
            Filters = m_Filters.AsReadOnlyObservable();
            DataContextChanged += OnFiltersLockingControlDataContextChanged;
        }

        private void OnFiltersLockingControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext that is not a KDSPOutputEqualizerLayer leaves the mirror empty and
            // subscribes to nothing.
            var oldOutputLayer = e.OldValue as KDSPOutputEqualizerLayer;
            var newOutputLayer = e.NewValue as KDSPOutputEqualizerLayer;

            if (oldOutputLayer != null)
                oldOutputLayer.Filters.CollectionChanged -= OnFiltersCollectionChanged;

            // A new instance is used rather than Clear, so setting Filters changes the property
            // value and bindings receive the new list. Source items that are not
            // KDSPOutputEqualizerFilter are skipped.
            m_Filters = new SimpleObservableCollection<KDSPOutputEqualizerFilter>();
            if (newOutputLayer != null)
            {
                m_Filters.AddRange(newOutputLayer.Filters.OfType<KDSPOutputEqualizerFilter>());
                newOutputLayer.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }
            Filters = m_Filters.AsReadOnlyObservable();
        }

        /// <summary>
        /// Applies incremental changes to the mirror. A Reset clears it and re-reads the items
        /// from the source. Changes arriving off the UI thread are marshalled to the
        /// dispatcher, because m_Filters backs a bound dependency property.
        /// </summary>
        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var action = new Action(() =>
            {
                // Old items are removed before new ones are added, so a Replace swaps one filter
                // for the other.
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                        foreach (KDSPOutputEqualizerFilter item in e.OldItems)
                            m_Filters.Remove(item);
                    if (e.NewItems != null)
                        foreach (KDSPOutputEqualizerFilter item in e.NewItems)
                            m_Filters.Add(item);
                }
                else
                {
                    m_Filters.Clear();
                    // A Reset carries no item lists, so the sender collection is read in full.
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).OfType<KDSPOutputEqualizerFilter>());
                }
            });
            // BeginInvoke queues the change and returns, so an off-thread change reaches the
            // mirror later, in queue order.
            if (Thread.CurrentThread != Dispatcher.Thread)
                Dispatcher.BeginInvoke(action);
            else
                action();
        }

        private void AllSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // The combo box items are LockingType values, and the choice goes to every filter
                // in the mirror rather than to the layer's collection directly.
                var lockingType = (LockingType)comboBox.SelectedItem;
                foreach (var item in Filters)
                    item.Locking.EditableState = lockingType;
            }
        }
    }
}
