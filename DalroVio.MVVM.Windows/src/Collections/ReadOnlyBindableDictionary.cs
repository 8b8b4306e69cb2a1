/*
 * Provides a read-only dictionary whose pairs, keys and values are all enumerated through
 * BindableEnumerator, so every enumeration step runs on the UI thread. Observable sources that are
 * not already bindable are wrapped in a SyncronizedReadOnlyBindableDictionary. The key and value
 * views are nested bindable collections that read from this dictionary. Extension methods map each
 * source kind to a constructor.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
	[System.Serializable()]
	public class ReadOnlyBindableDictionary<TKey, TValue> : ReadOnlyObservableDictionary<TKey, TValue>, IBindableDictionary<TKey, TValue>
	{
		#region Nested Types (3)

		[System.Serializable()]
		public abstract class BaseBindableCollection<T> : BaseObservableCollection<T>
		{
			protected BaseBindableCollection(IObservableDictionary<TKey, TValue> observable, SimpleDictionary<TKey, TValue> dictionary)
				: base(observable, dictionary)
			{
			}

			/// <summary>
			/// Each enumeration wraps whatever GetCollection returns at that moment, so subclasses
			/// only choose keys or values and inherit the UI-thread dispatch.
			/// </summary>
			public override IEnumerator<T> GetEnumerator()
			{
				return new BindableEnumerator<T>(GetCollection());
			}
		}

		[System.Serializable()]
		public class BindableKeyCollection : BaseBindableCollection<TKey>
		{
			public BindableKeyCollection(IObservableDictionary<TKey, TValue> observable, SimpleDictionary<TKey, TValue> dictionary)
				: base(observable, dictionary)
			{
			}

			protected override ICollection<TKey> GetCollection()
			{
				return DictionaryItems.Keys;
			}
		}

		[System.Serializable()]
		public class BindableValueCollection : BaseBindableCollection<TValue>
		{
			public BindableValueCollection(IObservableDictionary<TKey, TValue> observable, SimpleDictionary<TKey, TValue> dictionary)
				: base(observable, dictionary)
			{
			}

			protected override ICollection<TValue> GetCollection()
			{
				return DictionaryItems.Values;
			}
		}

		#endregion Nested Types
		#region Constructors (3)

		/// <summary>
		/// This overload uses the caller's dictionary directly and does not set
		/// ShouldDisposeObservedDictionary, unlike the two wrapping overloads below.
		/// </summary>
		public ReadOnlyBindableDictionary(IBindableDictionary<TKey, TValue> dictionary) : base(dictionary) { }

		public ReadOnlyBindableDictionary(IObservableDictionary<TKey, TValue> dictionary)
			: base(new SyncronizedReadOnlyBindableDictionary<TKey, TValue>(dictionary))
		{
			ShouldDisposeObservedDictionary = true;
		}

		public ReadOnlyBindableDictionary(IReadOnlyObservableDictionary<TKey, TValue> dictionary)
			: base(new SyncronizedReadOnlyBindableDictionary<TKey, TValue>(dictionary))
		{
			ShouldDisposeObservedDictionary = true;
		}

		#endregion Constructors
		#region Methods (3)

		protected override SimpleDictionary<TKey, TValue>.BaseSimpleCollection<TKey> InitKeysCollection()
		{
			// This dictionary is passed as both the observable source and the backing dictionary,
			// so the key and value views read from this same instance.
			return new BindableKeyCollection(this, this);
		}

		protected override SimpleDictionary<TKey, TValue>.BaseSimpleCollection<TValue> InitValuesCollection()
		{
			return new BindableValueCollection(this, this);
		}

		public override IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			// Pairs are dispatched the same way as the key and value views, so a foreach over the
			// dictionary, its Keys or its Values behaves alike.
			return new BindableEnumerator<KeyValuePair<TKey, TValue>>(Items);
		}

		#endregion Methods
	}

	public static class BindableDictionaryExtensions
	{
		#region Methods (3)

		/// <summary>
		/// AsBindable and AsReadOnlyBindable reach the wrapping constructors; AsReadOnly reaches
		/// the constructor that uses the bindable dictionary as given.
		/// </summary>
		public static ReadOnlyBindableDictionary<TKey, TValue> AsBindable<TKey, TValue>(this IReadOnlyObservableDictionary<TKey, TValue> dictionary)
		{
			return new ReadOnlyBindableDictionary<TKey, TValue>(dictionary);
		}

		public static ReadOnlyBindableDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IBindableDictionary<TKey, TValue> dictionary)
		{
			return new ReadOnlyBindableDictionary<TKey, TValue>(dictionary);
		}

		public static ReadOnlyBindableDictionary<TKey, TValue> AsReadOnlyBindable<TKey, TValue>(this IObservableDictionary<TKey, TValue> dictionary)
		{
			return new ReadOnlyBindableDictionary<TKey, TValue>(dictionary);
		}

		#endregion Methods
    }
}
