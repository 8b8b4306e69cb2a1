using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Groups
{
	public partial class InputEqualizerControl : UserControl
	{
		#region Dependency Property Registration

		/// <summary>
		/// AffectsRender makes a new Layers value trigger a redraw.
		/// </summary>
		private static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly(
			"Layers", typeof(SimpleReadOnlyObservableCollection<KDSPSeries.Equalizers.Layer>), typeof(InputEqualizerControl), 
			new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<KDSPSeries.Equalizers.Layer>.Empty, 
				FrameworkPropertyMetadataOptions.AffectsRender));
		public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;
		public SimpleReadOnlyObservableCollection<KDSPSeries.Equalizers.Layer> Layers
		{
			get { return (SimpleReadOnlyObservableCollection<KDSPSeries.Equalizers.Layer>)GetValue(LayersProperty); }
			private set { SetValue(LayersPropertyKey, value); }
		}

		#endregion //Dependency Property Registration

		private SimpleObservableCollection<KDSPSeries.Equalizers.Layer> m_Layers = new SimpleObservableCollection<KDSPSeries.Equalizers.Layer>();

		public InputEqualizerControl()
		{
			InitializeComponent();

			DataContextChanged += OnDataContextChanged;
		}
	
		/// <summary>
		/// Detach from the old equalizer before attaching to the new one; a DataContext that is not
		/// an Equalizer leaves Layers empty.
		/// </summary>
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			KDSPSeries.Equalizers.Equalizer oldEqualizer = e.OldValue as KDSPSeries.Equalizers.Equalizer;
			if (oldEqualizer != null)
			{
				oldEqualizer.Layers.CollectionChanged -= OnLayersCollectionChanged;
			}

			KDSPSeries.Equalizers.Equalizer newEqualizer = e.NewValue as KDSPSeries.Equalizers.Equalizer;
			// Replaced instead of cleared so Layers always wraps the list for the current
			// equalizer.
			m_Layers = new SimpleObservableCollection<KDSPSeries.Equalizers.Layer>();
			if (newEqualizer != null)
			{
				m_Layers.AddRange(newEqualizer.Layers);
				newEqualizer.Layers.CollectionChanged += OnLayersCollectionChanged;
			}

			this.Layers = m_Layers.AsReadOnlyObservable();
		}

		/// <summary>
		/// Reset clears everything; otherwise removals happen before additions, so a Replace keeps
		/// the new layer and a moved layer ends up last.
		/// </summary>
		private void OnLayersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Action action = () =>
			{
				if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
				{
					m_Layers.Clear();
				}
				else
				{
					if (e.OldItems != null)
					{
						foreach (KDSPSeries.Equalizers.Layer layer in e.OldItems)
						{
							m_Layers.Remove(layer);
						}
					}
					if (e.NewItems != null)
					{
						foreach (KDSPSeries.Equalizers.Layer layer in e.NewItems)
						{
							m_Layers.Add(layer);
						}
					}
				}
			};

			// Layer changes may come from a background thread; they are marshalled to the UI
			// thread before m_Layers, which is bound, is touched.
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
