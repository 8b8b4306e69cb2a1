/*
 * Shows the layers of an Equalizer that arrives as the DataContext. On each DataContext change the
 * old equalizer's Layers collection is unhooked. A fresh private list is then filled from the new
 * equalizer's layers and subscribed, and a read-only view of it is published through the Layers
 * property. Later changes are mirrored into that list on the dispatcher thread, following the rule
 * noted on OnLayersCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Windows.Extensions;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Groups
{
	public partial class InputEqualizerControl : UserControl
	{
		#region Dependency Property Registration

		/// <summary>
		/// AffectsRender makes a new Layers value trigger a re-render as well as a rebind.
		/// </summary>
		private static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly(
			"Layers", typeof(SimpleReadOnlyObservableCollection<Equalizers.Layer>), typeof(InputEqualizerControl), 
			new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<Equalizers.Layer>.Empty, 
				FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;
		public SimpleReadOnlyObservableCollection<Equalizers.Layer> Layers
		{
			get { return (SimpleReadOnlyObservableCollection<Equalizers.Layer>)GetValue(LayersProperty); }
			private set { SetValue(LayersPropertyKey, value); }
		}

		#endregion //Dependency Property Registration

		/// <summary>
		/// Backing list for Layers, replaced on every DataContext change.
		/// </summary>
		private SimpleObservableCollection<Equalizers.Layer> m_Layers = new SimpleObservableCollection<Equalizers.Layer>();

		public InputEqualizerControl()
		{
			InitializeComponent();

			DataContextChanged += OnDataContextChanged;
		}
	
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Equalizers.Equalizer oldEqualizer = e.OldValue as Equalizers.Equalizer;
			if (oldEqualizer != null)
			{
				oldEqualizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
			}

			Equalizers.Equalizer newEqualizer = e.NewValue as Equalizers.Equalizer;
			m_Layers = new SimpleObservableCollection<Equalizers.Layer>();
			if (newEqualizer != null)
			{
				// Cast throws InvalidCastException while adding if the source holds an item that
				// is not an Equalizers.Layer.
				m_Layers.AddRange(newEqualizer.Layers.Cast<Equalizers.Layer>());
				newEqualizer.Layers.CollectionChanged += OnLayersCollectionChanged;
			}

			this.Layers = m_Layers.AsReadOnlyObservable();
		}

		/// <summary>
		/// Reset clears everything and re-reads the source; otherwise removals happen before additions, so a Replace keeps
		/// the new layer and a moved layer ends up last.
		/// </summary>
		private void OnLayersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Action action = () =>
			{
				if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
				{
					m_Layers.Clear();
					// sender is the equalizer's Layers collection, so the list is rebuilt from its
					// current contents. For example, a source now holding three layers gives three
					// entries.
					m_Layers.AddRange(((System.Collections.IEnumerable)sender).Cast<Equalizers.Layer>());
				}
				else
				{
					if (e.OldItems != null)
					{
						foreach (Equalizers.Layer layer in e.OldItems)
						{
							m_Layers.Remove(layer);
						}
					}
					if (e.NewItems != null)
					{
						foreach (Equalizers.Layer layer in e.NewItems)
						{
							m_Layers.Add(layer);
						}
					}
				}
			};

			// Off the UI thread the edit is queued, and the captured e and sender are read only
			// when it runs.
			if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
			{
				Dispatcher.BeginInvoke(action);
			}
			else
			{
				action();
			}
		}
	}
}
