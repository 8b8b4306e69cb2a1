/*
 * Maps keys to values and stamps each entry with the time it was created or last read. When a
 * positive Limit is exceeded, a batch of entries is removed in last-access order before a new key
 * is stored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using DalroVio.Extensions;

namespace DalroVio
{
	public class GenericCache<TKey, TData>
	{
		readonly Dictionary< TKey, CacheData > m_cache;

		public int Limit { get; }

		public GenericCache(int limit = 0)
					{
			Limit = limit;
			m_cache = new Dictionary< TKey, CacheData >();
		}

		protected static int CompareCacheData(KeyValuePair<TKey, CacheData> x,
				  KeyValuePair<TKey, CacheData> y) => x.Value.LastAccessTime.CompareTo(y.Value.LastAccessTime);

		public virtual void Add( TKey key, TData data )
		{
			// Eviction runs only for a new key once Count exceeds Limit, so with Limit 10 the
			// cache reaches 11 entries and the next new key removes max(2, 1) = 2; Limit 0
			// disables eviction.
			if( !m_cache.ContainsKey( key ) && Limit > 0 && m_cache.Count > Limit )
			{
				var list = m_cache.AsSortedList( Comparer<KeyValuePair<TKey, CacheData>>.Create( CompareCacheData ), false );
				int count = Math.Max( ( int )( Limit * 0.2 ), 1 );

				foreach( var item in list.Take( count ) )
				{
					m_cache.Remove( item.Key );
				}
					}

			m_cache[ key ] = new CacheData( data );
		}

		public virtual bool TryGet( TKey key, [ MaybeNullWhen(returnValue: false) ]out TData data )
		{
			if( m_cache.TryGetValue( key, out var value ) )
			{
				// Reads refresh the access time that eviction sorts by.
				value.LastAccessTime = DateTime.Now;
				data                 = value.Data;
				
				return true;
			}

			data = default;

			return false;
		}

		protected class CacheData
		{
			public TData Data { get; }
			public DateTime LastAccessTime { get; set; }

			public CacheData( TData data )
			{
						Data = data;
				LastAccessTime = DateTime.Now;
					}
		}
	}
}
