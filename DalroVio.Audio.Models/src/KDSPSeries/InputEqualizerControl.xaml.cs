/*
 * Mirrors the layer list of an Equalizer data context into a private observable collection, which
 * the read-only Layers property exposes as a wrapper. When the data context changes, the handler
 * unsubscribes from the old equalizer, builds a fresh collection, copies the new equalizer's
 * layers into it and subscribes to their CollectionChanged event. Later changes to the source are
 * replayed onto the mirror on the control's dispatcher thread, queued there when they are raised
 * on another thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Collections.Specialized;
using System.Windows.Controls;

using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Audio.Controls.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Audio.Models.Equalizers;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for InputEqualizerControl.xaml
	/// </summary>
	public partial class InputEqualizerControl : BaseEqualizerControl
	{
		#region Private fields

		/// <summary>
		/// Replaced on every data context change; the wrapper published through Layers is built
		/// over the current instance.
		/// </summary>
		private SimpleObservableCollection<Layer> m_Layers = new SimpleObservableCollection<Layer>();

		#endregion
		#region Public properties

		public SimpleReadOnlyObservableCollection<Layer> Layers
		{
			get { return (SimpleReadOnlyObservableCollection<Layer>)GetValue( LayersProperty ); }
			private set { SetValue( LayersPropertyKey, value ); }
		}

		#endregion

		#region Dependency properties

		/// <summary>
		/// Registered read-only, so only this class can set it, through the key; until a data
		/// context arrives the value is the shared Empty collection.
		/// </summary>
		private static readonly DependencyPropertyKey LayersPropertyKey = DependencyProperty.RegisterReadOnly( "Layers", typeof( SimpleReadOnlyObservableCollection<Layer> ), typeof( InputEqualizerControl ), new FrameworkPropertyMetadata( SimpleReadOnlyObservableCollection<Layer>.Empty, FrameworkPropertyMetadataOptions.AffectsRender ) );
		public static readonly DependencyProperty LayersProperty = LayersPropertyKey.DependencyProperty;

		#endregion

		#region .ctor

		public InputEqualizerControl()
		{
			InitializeComponent();

			DataContextChanged += OnDataContextChanged;
		}

		#endregion

		#region Private methods

		private void OnDataContextChanged( Object sender, DependencyPropertyChangedEventArgs e )
		{
			if( e.OldValue is Equalizer lOldEqualizer )
				lOldEqualizer.Layers.CollectionChanged -= OnLayersCollectionChanged;

			// A new collection is built instead of clearing the old one, so Layers gets a new
			// value and the property system notifies bound targets.
			m_Layers = new SimpleObservableCollection<Layer>();

			if( e.NewValue is Equalizer lEqualizer )
			{
				m_Layers.AddRange( lEqualizer.Layers.Cast<Layer>() );

				lEqualizer.Layers.CollectionChanged += OnLayersCollectionChanged;
			}

			// Also runs when the new context is not an Equalizer, which leaves Layers as an empty
			// wrapper.
			Layers = m_Layers.AsReadOnlyObservable();
		}
		private void OnLayersCollectionChanged( Object sender, NotifyCollectionChangedEventArgs e )
		{
			Action lAction = () =>
			{
				// Reset carries no item lists, so the only way to follow it is to clear
				// everything and re-read the source.
				if( e.Action != NotifyCollectionChangedAction.Reset )
				{
					// Replace and Move events fill both lists, so the item is removed and appended
					// again; a layer moved from index 0 to 2 of three ends up last here whatever
					// its new index.
					if( e.OldItems != null )
						foreach( Layer lLayer in e.OldItems )
							m_Layers.Remove( lLayer );

					if( e.NewItems != null )
						foreach( Layer lLayer in e.NewItems )
							m_Layers.Add( lLayer );
				}
				else
				{
					m_Layers.Clear();
					m_Layers.AddRange( ((System.Collections.IEnumerable)sender).Cast<Layer>() );
				}
			};

			// BeginInvoke queues the work asynchronously, so off-thread changes reach the mirror
			// after the handler returns.
			if( !System.Threading.Thread.CurrentThread.Equals( Dispatcher.Thread ) )
				Dispatcher.BeginInvoke( lAction );
			else
				lAction();
		}

		#endregion
	}
}
