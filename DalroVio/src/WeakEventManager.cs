/*
 * Routes events from source objects to listeners while holding both only through weak references,
 * so registering never keeps either alive. Each manager owns a table mapping a source to a row of
 * listener references, guarded by a reader-writer lock. AddListener and RemoveListener edit the
 * table under the write lock, DeliverEvent reads a snapshot, and the counting properties scan it.
 * Wherever dead entries turn up, ScheduleAutoPurge queues a single background purge shared by all
 * managers. Subclasses hook the real event through StartListening and StopListening, which run
 * when a source gains its first listener or loses its last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio
{
	/// <memberdoc>
	/// Base class for weak event handling managers.
	/// </memberdoc>
	public abstract class WeakEventManager : Purgeable
	{
		#region Public properties

		/// <memberdoc>Purges an entire WeakEventManager type for instances that are no longer alive.</memberdoc>
		public static void PurgeAll( bool asynchronous = true, System.Predicate<WeakEventManager> predicate = null )
		{
			Purgeable.PurgeAll<WeakEventManager>( asynchronous, predicate );
		}

		/// <memberdoc>Purges an entire WeakEventManager type for instances that are no longer alive.</memberdoc>
		public static void PurgeAll<T>( bool asynchronous = true, System.Predicate<T> predicate = null ) where T : WeakEventManager
		{
			Purgeable.PurgeAll<T>( asynchronous, predicate );
		}

		#endregion
		#region Protected properties

		/// <summary>
		/// Number of listeners.
		/// </summary>
		public virtual int Listeners
		{
			get
			{
				bool needsPurge;
				// Counting also reports whether any dead sources or listeners were found, so
				// merely reading this property can trigger a background purge.
				int rtn = GetListeners( out needsPurge );
				// purge?
				if ( needsPurge )
				{
					ScheduleAutoPurge();
				}
				return rtn;
			}
		}

		/// <summary>
		/// Number of sources being watched.
		/// </summary>
		public virtual int Sources
		{
			get
			{
				bool needsPurge;
				int rtn = GetSources( out needsPurge );
				// purge?
				if ( needsPurge )
				{
					ScheduleAutoPurge();
				}
				return rtn;
			}
		}

		#endregion
		#region Protected methods

		/// <summary>
		/// Initializes a new instance of the <see cref="WeakEventManager" /> class.
		/// </summary>
		protected WeakEventManager( bool canScheduleAutoPurge = true )
			: base( canScheduleAutoPurge, false )
		{
			m_Table = new WeakEventTable();
			StartListeningToPurgeNotification();
		}

		/// <summary>
		/// Gets the count of alive listeners.
		/// </summary>
		protected int GetListeners()
		{
			bool needs;
			return GetListeners( out needs );
		}

		/// <summary>
		/// Gets the count of alive listeners.
		/// </summary>
		/// <param name="needsPurge">
		/// Returns whether purge is needed.
		/// </param>
		protected int GetListeners( out bool needsPurge )
		{
			bool hasLock = false;
			bool dpurge = false;
			int cnt = 0;
			try
			{
				// A timeout of -1 waits without limit, so hasLock is true on return; it still
				// guards the finally block in case entering the lock throws.
				hasLock = m_Table.Lock.TryEnterReadLock( -1 );

				// get listeners
				foreach ( KeyValuePair<int, WeakEventTable.TableRow> kvp in m_Table )
				{
					WeakEventTable.TableRow trow = kvp.Value;
					// Listeners under a dead source are not counted, even if they are still alive;
					// the dead source alone flags a purge.
					if ( trow.Source.IsAlive )
					{
						for ( int i = 0; i < trow.Count; i++ )
						{
							if ( trow[i].IsAlive )
							{
								cnt++;
							}
							else
							{
								dpurge = true;
							}
						}
					}
					else
					{
						dpurge = true;
					}
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitReadLock();
			}
			needsPurge = dpurge;
			return cnt;
		}

		/// <summary>
		/// Gets the count of alive sources.
		/// </summary>
		protected int GetSources()
		{
			bool needs;
			return GetSources( out needs );
		}

		/// <summary>
		/// Gets the count of alive sources.
		/// </summary>
		/// <param name="needsPurge">
		/// Returns whether purge is needed.
		/// </param>
		protected int GetSources( out bool needsPurge )
		{
			bool dpurge = false;
			bool hasLock = false;
			int cnt = 0;
			try
			{
				hasLock = m_Table.Lock.TryEnterReadLock( -1 );

				// get sources
				foreach ( KeyValuePair<int, WeakEventTable.TableRow> kvp in m_Table )
				{
					if ( kvp.Value.Source.IsAlive )
					{
						cnt++;
					}
					else
					{
						dpurge = true;
					}
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitReadLock();
			}
			needsPurge = dpurge;
			return cnt;
		}

		/// <summary>
		/// Adds a listener.
		/// </summary>
		public virtual void AddListener( object source, IWeakEventListener listener )
		{
			bool hasLock = false;
			try
			{
				// lock
				hasLock = m_Table.Lock.TryEnterWriteLock( -1 );

				// Find source
				WeakEventTable.TableRow trow;
				// A source seen for the first time gets a new row, and that row keeps only a weak
				// reference to it.
				if ( !m_Table.TryGetValueBySource( source, out trow ) )
				{
					trow = m_Table.AddBySource( source );
				}
				// Add listener
				trow.Add( listener );

				// start listening
				if ( trow.Count == 1 )
				{
					// Subscribes to the real event only when this row goes from zero to one
					// listener, so each source is hooked once however many listeners share it.
					// Adding the same listener twice stores two entries.
					StartListening( source );
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitWriteLock();
			}
			// Every add schedules a purge pass, so dead entries get swept even when nothing else
			// reports them.
			ScheduleAutoPurge();
		}

		/// <summary>
		/// Removes a listener.
		/// </summary>
		public void RemoveListener( object source, IWeakEventListener listener )
		{
			bool hasLock = false;
			try
			{
				// lock
				hasLock = m_Table.Lock.TryEnterWriteLock( -1 );

				// find source record
				WeakEventTable.TableRow trow;
				// An unknown source is ignored. Only one matching entry is removed, so a listener
				// that was added twice must be removed twice.
				if ( m_Table.TryGetValueBySource( source, out trow ) )
				{
					// find and remove
					trow.Remove( listener );

					// stop listening to source
					if ( trow.Count == 0 )
					{
						// The emptied row stays in the table until a purge removes it; if a
						// listener is added before then, the row is reused and StartListening runs
						// again.
						StopListening( source );
					}
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitWriteLock();
			}
			ScheduleAutoPurge();
		}

		/// <summary>
		/// Delivers an event.
		/// </summary>
		protected void DeliverEvent( object source, object args )
		{
			WeakEventTable.TableRow trow;
			bool dpurge = false;
			bool hasLock = false;
			try
			{
				hasLock = m_Table.Lock.TryEnterReadLock( -1 );
				if ( m_Table.TryGetValueBySource( source, out trow ) )
				{
					// Copies the listener references and releases the read lock before any
					// callback runs. Handlers can then call AddListener or RemoveListener, which
					// need the write lock, without a lock recursion error.
					WeakReference[] items = trow.ToArray();
					m_Table.Lock.ExitReadLock();
					// Clearing the flag stops the finally block from releasing the read lock a
					// second time.
					hasLock = false;
					bool hasLiveListeners = false;
					System.Type type = this.GetType();
					for ( int i = 0; i < items.Length; i++ )
					{
						// get listener
						IWeakEventListener listener = (items[i].Target as IWeakEventListener);
						if ( listener != null )
						{
							hasLiveListeners = true;
							// A live listener that returns false aborts delivery: the remaining
							// listeners in the snapshot are skipped, no purge is scheduled, and
							// the exception reaches the caller.
							if ( !listener.ReceiveWeakEvent( type, source, args ) )
							{
								throw new System.InvalidOperationException( string.Format( "The event manager {0} delivered and event from {1} to {2}, but the listener did not handle it", this, source, listener ) );
							}
						}
						else
						{
							dpurge = true;
						}
					}
					// This is also true for a row with no entries at all, such as one emptied by
					// RemoveListener, so that row gets swept.
					dpurge |= !hasLiveListeners;
				}
				else
				{
					dpurge = true;
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitReadLock();
			}
			if ( dpurge )
			{
				ScheduleAutoPurge();
			}
		}

		/// <summary>
		/// Schedules an asynchronous purge operation which will recur.
		/// </summary>
		protected sealed override void ScheduleAutoPurge()
		{
			// m_PurgeScheduled is static, so at most one purge task is pending across all
			// managers; the compare-exchange lets only the caller that flips it from 0 to 1 start
			// a task.
			if ( CanScheduleAutoPurge && 0 == Interlocked.CompareExchange( ref m_PurgeScheduled, 1, 0 ) )
			{
				Task.Factory.StartNew( () =>
				{
					var lockTaken = false;
					try
					{
						Monitor.Enter( m_AutoPurgeSyncRoot, ref lockTaken );

						// The flag is cleared before purging, so requests that arrive while this
						// purge runs can queue the next one; the static monitor keeps two such
						// tasks from purging at once.
						Interlocked.Exchange( ref m_PurgeScheduled, 0 );
						// Calls the static PurgeAll synchronously with no predicate, which
						// forwards to Purgeable.PurgeAll for WeakEventManager.
						PurgeAll( false, null );
					}
					finally
					{
						if ( lockTaken ) Monitor.Exit( m_AutoPurgeSyncRoot );
					}
				} );
			}
		}

		/// <summary>
		/// Purges all sources for listeners that are no longer alive.
		/// </summary>
		protected sealed override void Purge()
		{
			bool hasLock = false;
			try
			{
				hasLock = m_Table.Lock.TryEnterWriteLock( -1 );

				// purge sources
				foreach ( var kvp in m_Table.ToArray() )
				{
					WeakEventTable.TableRow trow = kvp.Value;
					// Taking a strong reference first keeps a live source from being collected
					// between the IsAlive check and StopListening below.
					object source = trow.Source.Target;

					// purge?
					if ( !trow.Source.IsAlive )
					{
						// remove;
						m_Table.Remove( kvp.Key );
						continue;
					}

					// purge listeners
					trow.Purge();

					// purge if none listening
					if ( trow.Count == 0 )
					{
						// A live source whose listeners have all died is unsubscribed and its row
						// dropped.
						StopListening( source );
						m_Table.Remove( kvp.Key );
						continue;
					}
				}

				// purged
				OnPurged();
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Called when a purge has completed.
		/// </summary>
		protected virtual void OnPurged()
		{ }

		/// <summary>
		/// Purge a source record.
		/// </summary>
		protected void Purge( object source )
		{
			if ( source == null ) return;

			bool hasLock = false;
			try
			{
				hasLock = m_Table.Lock.TryEnterWriteLock( -1 );

				// search sources
				WeakEventTable.TableRow trow;
				if ( m_Table.TryGetValueBySource( source, out trow ) )
				{
					// purge listeners
					trow.Purge();

					// purge if none listening
					if ( trow.Count == 0 )
					{
						StopListening( source );
						// Unlike Purge(), this keeps a row that still has live listeners and
						// leaves every other source untouched.
						m_Table.RemoveBySource( source );
					}
				}
			}
			finally
			{
				if ( hasLock ) m_Table.Lock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Indicates to start listening to the passed-in source.
		/// </summary>
		protected abstract void StartListening( object source );

		/// <summary>
		/// Stops listening to the source.
		/// </summary>
		protected abstract void StopListening( object source );

		#endregion
		#region Priavate fields

		/// <summary>
		/// Mapping listeners and sources.
		/// </summary>
		private readonly WeakEventTable m_Table;

		/// <summary>
		/// Shared by every manager instance and type: 1 from the moment a purge task is queued
		/// until that task holds the monitor, 0 otherwise.
		/// </summary>
		private static int m_PurgeScheduled;
		/// <summary>
		/// Static monitor that lets only one auto-purge task run its pass at a time.
		/// </summary>
		private static readonly object m_AutoPurgeSyncRoot = new object();

		#endregion
		#region Private types

		/// <summary>
		/// WeakEventTable.
		/// </summary>
		private class WeakEventTable : Dictionary<int, WeakEventTable.TableRow>
		{
			/// <summary>
			/// Lock.
			/// </summary>
			public readonly ReaderWriterLockSlim Lock;

			/// <summary>
			/// Gets the key.
			/// </summary>
			private static int GetKey( object source )
			{
				// An identity hash that ignores any GetHashCode override, so sources that compare
				// equal still get separate rows; different objects can still share a value.
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( source );
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="WeakEventTable" /> class.
			/// </summary>
			public WeakEventTable()
			{
				Lock = new ReaderWriterLockSlim();
			}

			public TableRow AddBySource( object source )
			{
				TableRow trow = new TableRow( source );
				int key = GetKey( source );
				while ( ContainsKey( key ) ) key++;
				Add( key, trow );
				return trow;
			}

			public bool RemoveBySource( object source )
			{
				int key;
				return TryGetKeyBySource( source, out key ) && Remove( key );
			}

			public bool TryGetValueBySource( object source, out TableRow value )
			{
				int key;
				if ( TryGetKeyBySource( source, out key ) ) return TryGetValue( key, out value );
				value = null;
				return false;
			}

			private bool TryGetKeyBySource( object source, out int key )
			{
				key = GetKey( source );
				TableRow trow;
				// Fast path checks the row at the source's own hash, matched by reference;
				// otherwise every row is scanned, since a collision may have moved the source to a
				// later key.
				if ( TryGetValue( key, out trow ) && trow.Source.Target == source ) return true;
				foreach ( KeyValuePair<int, TableRow> kvp in this )
				{
					if ( kvp.Value.Source.Target == source )
					{
						key = kvp.Key;
						return true;
					}
				}
				return false;
			}

			/// <docgenerated source="property">
			/// TableRow.
			/// </docgenerated>
			public class TableRow : List<WeakReference>
			{
				/// <docgenerated source="property">
				/// Sources as a weak reference.
				/// </docgenerated>
				public readonly WeakReference Source;
				/// <summary>
				/// Initializes a new instance of the <see cref="TableRow" /> class.
				/// </summary>
				public TableRow( object source )
				{
					// Only a weak reference is kept, so the table never extends the source's
					// lifetime.
					Source = new WeakReference( source );
				}

				public void Add( IWeakEventListener listener )
				{
					Add( new WeakReference( listener ) );
				}

				public bool Remove( IWeakEventListener listener )
				{
					for ( int i = Count - 1; i >= 0; i-- )
					{
						// Searches from the end and removes only the first match found, one
						// registration per call.
						if ( this[i].Target == listener )
						{
							RemoveAt( i );
							return true;
						}
					}
					return false;
				}

				public void Purge()
				{
					// Walking backwards keeps RemoveAt from shifting entries the loop has yet to
					// visit.
					for ( int i = Count - 1; i >= 0; i-- )
					{
						if ( !this[i].IsAlive )
						{
							RemoveAt( i );
						}
					}
				}
			}
		}
		#endregion
	}
}
