using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Extensions;
using DalroVio.Windows;
using System.Linq;

namespace DalroVio.Audio.Models.DSP4.UI
{
	/// <summary>
	/// Equalizer control suitable only for a DSP4V2 input bay.
	/// </summary>
	public partial class InputEqualizerControl : BaseEqualizerControl
	{
		/// <summary>
		/// Read-only so only this control replaces the list; callers bind to it. The default is an
		/// empty collection, so bindings see no layers before a DataContext is set.
		/// </summary>
		private static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly("Layers", typeof(SimpleReadOnlyObservableCollection<Layer>), typeof(InputEqualizerControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Layer>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Identifies the <see cref="Layers"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;

		private SimpleObservableCollection<Layer> m_Layers;

		/// <summary>
		/// Gets the bindable list of layers.
		/// </summary>
		public SimpleReadOnlyObservableCollection<Layer> Layers
		{
			get { return (SimpleReadOnlyObservableCollection<Layer>)GetValue(LayersProperty); }
			private set { SetValue(LayersPropertyKey, value); }
		}

		/// <summary>
		/// Initializes the <see cref="InputEqualizerControl"/>.
		/// </summary>
		public InputEqualizerControl()
		{
			// Gives m_Layers a value before any DataContext arrives. OnDataContextChanged replaces
			// it on every change.
			m_Layers = new SimpleObservableCollection<Layer>();

			InitializeComponent();

			DataContextChanged += OnDataContextChanged;
		}

		/// <summary>
		/// Returns whether the last points of the specified <see cref="IEqualizer"/> can be set.
		/// When the control is hosted in a tab, loading requires the control to be the selected tab content.
		/// </summary>
		/// <param name="equalizer">The equalizer.</param>
		/// <param name="needLoadEvents">Whether load events are needed.</param>
		/// <param name="needUnloadEvents">Whether unload events are needed.</param>
		protected override bool CanSetLastEqPoints(IEqualizer equalizer, bool needLoadEvents, bool needUnloadEvents)
		{
			bool canSet = base.CanSetLastEqPoints(equalizer, needLoadEvents, needUnloadEvents);

			TabControl tabControl = VisualTreeHelper.FindParent<TabControl>(this);
			if (tabControl == null)
				return canSet;

			canSet &= tabControl.SelectedContent == this;

			// The tab check only blocks when load events are needed. Without them the result is
			// true, even if the base check failed.
			return !needLoadEvents | canSet;
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Unhook the old model first so its later changes no longer reach this control's list.
			if (e.OldValue is Equalizer oldEq)
				oldEq.Layers.CollectionChanged -= OnLayersCollectionChanged;

			// A new collection is built on each change, not cleared in place. Views bound to the
			// old read-only wrapper stop getting updates once Layers is replaced.
			m_Layers = new SimpleObservableCollection<Layer>();
			if (e.NewValue is Equalizer newEq)
			{
				// Copy the current layers before subscribing. Cast throws if the model's list
				// holds an item that is not a Layer.
				m_Layers.AddRange(newEq.Layers.Cast<Layer>());
				newEq.Layers.CollectionChanged += OnLayersCollectionChanged;
			}

			Layers = m_Layers.AsReadOnlyObservable();
		}

		private void OnLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Action action = () =>
			{
				// On Reset, OldItems and NewItems carry nothing, so the mirror is cleared and
				// refilled from the items the model holds after the Reset.
				if (e.Action != NotifyCollectionChangedAction.Reset)
				{
					if (e.OldItems != null)
						foreach (Layer item in e.OldItems)
							m_Layers.Remove(item);

					if (e.NewItems != null)
						foreach (Layer item in e.NewItems)
							m_Layers.Add(item);
				}
				else
				{
					m_Layers.Clear();
					m_Layers.AddRange(((System.Collections.IEnumerable)sender).Cast<Layer>());
				}
			};

			// Model changes may be raised off the UI thread. The list is bound to the TabControl,
			// so changes are marshalled to the dispatcher. Posted changes keep their order, but
			// they run after this handler returns.
			if (Thread.CurrentThread != Dispatcher.Thread) Dispatcher.BeginInvoke(action);
			else action();
		}
	}
}
