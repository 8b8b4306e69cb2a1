/*
 * Exposes a dictionary as read-only and re-raises change notifications from an observable source,
 * with this wrapper as the sender. The constructor hooks the source's PropertyChanged and
 * CollectionChanged events. Each event passes through OnPropertyChanged or OnCollectionChanged,
 * which drop it while IsNotifying is false. The Keys and Values views are nested collections that
 * subscribe to this wrapper's own events, so they hear only what it lets through, and they report
 * every collection change as a Reset. Event fields are not serialized, so Dispose detaches these
 * handlers and deserialization reattaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using DalroVio.Extensions;
using DalroVio.Interfaces;

namespace DalroVio.Collections.ObjectModel
{
	[Serializable]
	[DebuggerDisplay( "Count = {Count}" )]
	public class ReadOnlyObservableDictionary<TKey, TValue> : ReadOnlyDictionary<TKey, TValue>, IObservableDictionary<TKey, TValue>
	{
		/// <summary>
		/// Holds the event source so that Dispose and OnDeserialized can detach and reattach the
		/// handlers.
		/// </summary>
		private readonly IObservableDictionary<TKey, TValue> m_observable;

		[field: NonSerialized]
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// This field is marked NonSerialized, so it comes back false after deserialization;
		/// OnDeserialized sets it to true again.
		/// </summary>
		[NonSerialized] private bool m_isNotifying = true;

		public bool IsNotifying
		{
			get => m_isNotifying;

			set => m_isNotifying = value;
		}

		/// <summary>
		/// When true, Dispose also calls TryDisposeIfPossible on the observed dictionary; when
		/// false, Dispose only removes the subscriptions.
		/// </summary>
		public bool ShouldDisposeObservedDictionary { get; set; }

		/// <summary>
		/// Uses one object both as the data read through the base class and as the source of
		/// events.
		/// </summary>
		public ReadOnlyObservableDictionary( IObservableDictionary<TKey, TValue> dictionary )
			: this( dictionary, dictionary )
		{
		}

		/// <summary>
		/// Lets the data and the notifications come from different objects. The observable must not
		/// be null, because its events are subscribed at once.
		/// </summary>
		protected internal ReadOnlyObservableDictionary( IDictionary<TKey, TValue> dictionary,
			IObservableDictionary<TKey, TValue> observable )
			: base( dictionary )
		{
			m_observable = observable;

			observable.PropertyChanged += dictionary_PropertyChanged;
			observable.CollectionChanged += dictionary_CollectionChanged;
		}

		private void dictionary_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			OnCollectionChanged( e );
		}

		private void dictionary_PropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			OnPropertyChanged( e );
		}

		[System.Runtime.Serialization.OnDeserialized]
		private void OnDeserialized( System.Runtime.Serialization.StreamingContext c )
		{
			m_isNotifying = true;

			if (m_observable is not null)
			{
				// Removing each handler before adding it keeps it attached only once, even if the
				// source already holds it.
				m_observable.PropertyChanged -= dictionary_PropertyChanged;
				m_observable.PropertyChanged += dictionary_PropertyChanged;

				m_observable.CollectionChanged -= dictionary_CollectionChanged;
				m_observable.CollectionChanged += dictionary_CollectionChanged;
			}
		}

		/// <summary>
		/// Only the disposing path does any work, so the finalizer's call with false leaves the
		/// subscriptions and the views untouched.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (m_observable is not null)
				{
					if (ShouldDisposeObservedDictionary)
					{
						m_observable.TryDisposeIfPossible();
					}

					m_observable.PropertyChanged -= dictionary_PropertyChanged;
					m_observable.CollectionChanged -= dictionary_CollectionChanged;
				}

				// The key and value views also subscribe to this wrapper, so they are released
				// along with it.
				Values.TryDisposeIfPossible();
				Keys.TryDisposeIfPossible();
			}
		}

		/// <summary>
		/// Passes this wrapper as both the event source and the backing dictionary, so the view
		/// follows the wrapper's gated notifications.
		/// </summary>
		protected override BaseSimpleCollection<TKey> InitKeysCollection()
		{
			return new ObservableKeyCollection( this, this );
		}

		protected override BaseSimpleCollection<TValue> InitValuesCollection()
		{
			return new ObservableValueCollection( this, this );
		}

		protected virtual void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
			// Pausing here also silences the key and value views, because they listen only to this
			// wrapper's events.
			if (!IsNotifying) return;

			CollectionChanged?.Invoke( this, e );
		}

		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			if (!IsNotifying) return;

			PropertyChanged?.Invoke( this, e );
		}

		~ReadOnlyObservableDictionary()
		{
			Dispose( false );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Raises Count and indexer property changes, then a Reset that tells listeners to re-read
		/// everything. All three are dropped while IsNotifying is false.
		/// </summary>
		public virtual void Refresh()
		{
			OnPropertyChanged( CollectionConstants.CountArgs );
			OnPropertyChanged( CollectionConstants.IndexerArgs );
			OnCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
		}

		/// <summary>
		///    A basic Observable Collection (Wrapper)
		/// </summary>
		/// <typeparam name = "T">Collection Type</typeparam>
		[Serializable]
		public abstract class BaseObservableCollection<T> : BaseSimpleCollection<T>, IObservableCollection<T>, IReadOnlyObservableCollection<T>
		{
			private readonly IObservableDictionary<TKey, TValue> m_observable;

			protected BaseObservableCollection( IObservableDictionary<TKey, TValue> observable,
				SimpleDictionary<TKey, TValue> dictionary )
				: base( dictionary )
			{
				m_observable = observable;

				observable.PropertyChanged += observable_PropertyChanged;
				observable.CollectionChanged += observable_CollectionChanged;
			}

			private void observable_CollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
			{
				// Changes are not mapped to single keys or values. Every change becomes a Reset,
				// so listeners reload the whole view.
				OnCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
			}

			private void observable_PropertyChanged( object sender, PropertyChangedEventArgs e )
			{
				OnPropertyChanged( e );
			}

			[field: NonSerialized]
			public event NotifyCollectionChangedEventHandler CollectionChanged;

			[field: NonSerialized]
			public event PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Reads and writes the pause flag of the backing dictionary. Pausing one view
			/// therefore pauses the dictionary and, through it, every view that listens to it.
			/// </summary>
			public bool IsNotifying
			{
				get => ((INotifyPausable) Dictionary).IsNotifying;
				set => ((INotifyPausable) Dictionary).IsNotifying = value;
			}

			[System.Runtime.Serialization.OnDeserialized]
			private void OnDeserialized( System.Runtime.Serialization.StreamingContext c )
			{
				if (m_observable is not null)
				{
					// Removing before adding avoids a duplicate handler if the source's
					// subscriptions survived serialization.
					m_observable.PropertyChanged -= observable_PropertyChanged;
					m_observable.PropertyChanged += observable_PropertyChanged;

					m_observable.CollectionChanged -= observable_CollectionChanged;
					m_observable.CollectionChanged += observable_CollectionChanged;
				}
			}

			protected virtual void Dispose( bool disposing )
			{
				if (disposing && m_observable is not null)
				{
					m_observable.PropertyChanged -= observable_PropertyChanged;
					m_observable.CollectionChanged -= observable_CollectionChanged;
				}
			}

			protected virtual void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
			{
				CollectionChanged?.Invoke( this, e );
			}

			protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
			{
				PropertyChanged?.Invoke( this, e );
			}

			~BaseObservableCollection()
			{
				Dispose( false );
			}

			public void Dispose()
			{
				Dispose( true );
				GC.SuppressFinalize( this );
			}

			/// <summary>
			/// Delegates to the backing dictionary's Refresh. The resulting Reset reaches this view
			/// through its own subscription, as long as notifying is on.
			/// </summary>
			public void Refresh()
			{
				((INotifyPausable) Dictionary).Refresh();
			}
		}

		[Serializable]
		public class ObservableKeyCollection : BaseObservableCollection<TKey>
		{
			public ObservableKeyCollection( IObservableDictionary<TKey, TValue> observable,
				SimpleDictionary<TKey, TValue> dictionary )
				: base( observable, dictionary )
			{
			}

			protected override ICollection<TKey> GetCollection()
			{
				return DictionaryItems.Keys;
			}
		}

		[Serializable]
		public class ObservableValueCollection : BaseObservableCollection<TValue>
		{
			public ObservableValueCollection( IObservableDictionary<TKey, TValue> observable,
				SimpleDictionary<TKey, TValue> dictionary )
				: base( observable, dictionary )
			{
			}

			protected override ICollection<TValue> GetCollection()
			{
				return DictionaryItems.Values;
			}
		}
	}
}
