/*
 * Mirrors the Layers of whatever Equalizer is set as DataContext into a private observable
 * collection, and exposes that mirror as a read-only dependency property for the XAML to bind. On
 * each DataContext change it unhooks the old equalizer, rebuilds the mirror from the new one, and
 * subscribes to its change notifications. Changes raised off the UI thread are queued on the
 * Dispatcher before the mirror is touched.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using DalroVio.Audio.Models.Equalizers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries {
    /// <summary>
    /// Interaction logic for InputEqualizerControl.xaml
    /// </summary>
    public partial class InputEqualizerControl : Audio.Controls.BaseEqualizerControl {

        /// <summary>
        /// Read-only registration means only this control can set Layers, through the key. Until a
        /// DataContext arrives, the value is the shared empty collection.
        /// </summary>
        private static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly(
            "Layers",
            typeof(SimpleReadOnlyObservableCollection<Layer>),
            typeof(InputEqualizerControl),
            new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Layer>.Empty,
                FrameworkPropertyMetadataOptions.AffectsRender
            )
        );
        public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;

        /// <summary>
        /// Writable mirror behind Layers; replaced on every DataContext change.
        /// </summary>
        private SimpleObservableCollection<Layer> m_Layers;

        public SimpleReadOnlyObservableCollection<Layer> Layers {
            get => (SimpleReadOnlyObservableCollection<Layer>)GetValue(LayersProperty);
            private set => SetValue(LayersPropertyKey, value);
        }

        //----------------------------------------

        public InputEqualizerControl() {
            m_Layers = [];

            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        //----------------------------------------

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Unhooks the old equalizer so its later changes no longer reach this control's
            // mirror.
            if (e.OldValue is Equalizer equalizer) {
                equalizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
            }

            Equalizer? newEqualizer = e.NewValue as Equalizer;

            // With a null or non-Equalizer context, the mirror stays empty.
            m_Layers = [];
            if (newEqualizer != null) {
                m_Layers.AddRange(newEqualizer.Layers.Cast<Layer>());

                newEqualizer.Layers.CollectionChanged += OnLayersCollectionChanged;
            }

            // Republishes a read-only view over the new mirror so bindings pick up the new set.
            Layers = m_Layers.AsReadOnlyObservable();
        }

        //----------------------------------------

        private void OnLayersCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
            // Removes old items before appending new ones, so a Replace or Move leaves the new
            // items at the end of the mirror, not at their source index.
            void Call() {
                // Reset carries no item lists, so the mirror is cleared and refilled.
                if (e.Action != NotifyCollectionChangedAction.Reset) {
                    if (e.OldItems != null) {
                        foreach (Layer item in e.OldItems) {
                            m_Layers.Remove(item);
                        }
                    }

                    if (e.NewItems != null) {
                        foreach (Layer item in e.NewItems) {
                            m_Layers.Add(item);
                        }
                    }
                }
                else {
                    m_Layers.Clear();
                    // sender is the equalizer's Layers collection, so the mirror is refilled from
                    // its current contents.
                    m_Layers.AddRange(((System.Collections.IEnumerable)sender).Cast<Layer>());
                }
            }

            // BeginInvoke is asynchronous, so an off-thread change reaches the mirror only after
            // this handler returns.
            if (Thread.CurrentThread != Dispatcher.Thread) {
                Dispatcher.BeginInvoke(Call);
            }
            else {
                Call();
            }
        }
    }
}
