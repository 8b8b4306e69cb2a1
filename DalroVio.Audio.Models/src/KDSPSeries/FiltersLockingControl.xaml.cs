/*
 * Mirrors the equalizer filters of whichever KDSPOutputEqualizerLayer is the DataContext into a
 * read-only Filters collection, and lets a combo box set every filter's locking state at once. A
 * DataContext change detaches from the old layer's collection, rebuilds the mirror and attaches to
 * the new one. Later changes to that collection are replayed into the mirror on the dispatcher
 * thread.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Entities.Components;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class FiltersLockingControl : UserControl
    {
        /// <summary>
        /// Read-only registration: anything can bind to Filters, but only this control can replace
        /// it, through the private key.
        /// </summary>
        private static readonly DependencyPropertyKey FiltersPropertyKey = DependencyProperty.RegisterReadOnly("Filters", typeof (SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>), typeof (FiltersLockingControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>.Empty));
        public static readonly DependencyProperty FiltersProperty = FiltersPropertyKey.DependencyProperty;

        private SimpleObservableCollection<KDSPOutputEqualizerFilter> m_Filters;

        public SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter> Filters
        {
            get { return (SimpleReadOnlyObservableCollection<KDSPOutputEqualizerFilter>)GetValue(FiltersProperty); }
            protected set { SetValue(FiltersPropertyKey, value); }
        }

        public FiltersLockingControl()
        {
            InitializeComponent();

            m_Filters = new SimpleObservableCollection<KDSPOutputEqualizerFilter>();
            // Filters has an empty view before any DataContext is set.
            Filters = m_Filters.AsReadOnlyObservable();

            DataContextChanged += OnFiltersLockingControlDataContextChanged;
        }

        private void OnFiltersLockingControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            KDSPOutputEqualizerLayer oldValue = e.OldValue as KDSPOutputEqualizerLayer;
            KDSPOutputEqualizerLayer newValue = e.NewValue as KDSPOutputEqualizerLayer;

            if (oldValue != null)
            {
                oldValue.Filters.CollectionChanged -= OnFiltersCollectionChanged;
            }

            // A new list and a new view, published below, replace the old ones in a single Filters
            // change. OfType skips items that aren't KDSPOutputEqualizerFilter, so the mirror can
            // hold fewer entries than the layer.
            m_Filters = new SimpleObservableCollection<KDSPOutputEqualizerFilter>();

            if (newValue != null)
            {
                m_Filters.AddRange(newValue.Filters.OfType<KDSPOutputEqualizerFilter>());
                newValue.Filters.CollectionChanged += OnFiltersCollectionChanged;
            }

            Filters = m_Filters.AsReadOnlyObservable();
        }

        private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Mirrors the layer's collection change: removals first, then additions. A Reset
            // clears the list and reloads it from the layer's collection.
            Action action = () =>
            {
                if (e.Action != NotifyCollectionChangedAction.Reset)
                {
                    if (e.OldItems != null)
                    {
                        foreach (KDSPOutputEqualizerFilter item in e.OldItems)
                        {
                            m_Filters.Remove(item);
                        }
                    }

                    // Replace and Move set both item lists, so the item is removed and then
                    // appended at the end rather than kept at its position.
                    if (e.NewItems != null)
                    {
                        foreach (KDSPOutputEqualizerFilter item in e.NewItems)
                        {
                            m_Filters.Add(item);
                        }
                    }
                }
                else
                {
                    m_Filters.Clear();
                    // Reset carries no items, so the contents are reread from the sender, which is
                    // the layer's collection.
                    m_Filters.AddRange(((System.Collections.IEnumerable)sender).OfType<KDSPOutputEqualizerFilter>());
                }
            };

            // When the event comes from another thread, the update is queued with BeginInvoke and
            // runs later; on the UI thread it runs at once.
            if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
            {
                Dispatcher.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Applies the chosen LockingType to every mirrored filter; a sender that isn't a ComboBox
        /// changes nothing.
        /// </summary>
        private void AllSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            ComboBox cbo = sender as ComboBox;
            if (cbo != null)
            {
                LockingType selectedvalue = (LockingType)cbo.SelectedItem;

                foreach (KDSPOutputEqualizerFilter item in Filters)
                {
                    item.Locking.EditableState = selectedvalue;
                }
            }
        }
    }
}
