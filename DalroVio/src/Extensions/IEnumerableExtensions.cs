using System.Collections;
using System.Text;
using DalroVio.Collections.Threading;

namespace DalroVio.Extensions;

public static class IEnumerableExtensions
{
	private static readonly Random s_ScrambleRandom = new Random();

	/// <summary>
	/// The items in a random order (each once), so repeated requests do not always start from the same item.
	/// </summary>
	public static IEnumerable<T> ToScrambled<T>(this IEnumerable<T> source)
	{
		var items = source.ToArray();
		lock (s_ScrambleRandom)
		{
			for (int i = items.Length - 1; i > 0; i--)
			{
				int j = s_ScrambleRandom.Next(i + 1);
				(items[i], items[j]) = (items[j], items[i]);
			}
		}
		return items;
	}

	/// <summary>
	/// Tells whether <paramref name="item" /> is taken and, when it is, gives its projection in <paramref name="result" />.
	/// </summary>
	public delegate bool WhereSelector<in TSource, TResult>(TSource item, out TResult result);

	/// <summary>
	/// The projections of the items the selector takes, in order.
	/// </summary>
	public static IEnumerable<TResult> SelectWhere<TSource, TResult>(this IEnumerable<TSource> current, WhereSelector<TSource, TResult> selector) {
		foreach (var item in current) {
			if (selector(item, out var result))
				yield return result;
		}
	}

	/// <summary>
	/// A dictionary of the items the key selector takes, by their key; a later item with the same key replaces the
	/// earlier one.
	/// </summary>
	public static Dictionary<TKey, TValue> ToDictionaryWhere<TSource, TKey, TValue>(this IEnumerable<TSource> current, WhereSelector<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector) {
		var result = new Dictionary<TKey, TValue>();
		foreach (var item in current) {
			if (keySelector(item, out var key))
				result[key] = valueSelector(item);
		}
		return result;
	}

	/// <summary>
	/// The items the selector takes whose projection also satisfies the predicate.
	/// </summary>
	public static IEnumerable<TSource> WhereSelectWhere<TSource, TResult>(this IEnumerable<TSource> current, WhereSelector<TSource, TResult> selector, Func<TResult, bool> predicate) {
		foreach (var item in current) {
			if (selector(item, out var result) && predicate(result))
				yield return item;
		}
	}

	/// <summary>
	/// The items of all the collections the selector gives, skipping the null ones.
	/// </summary>
	public static IEnumerable<TResult> SelectManyWhereNotNull<TSource, TResult>(this IEnumerable<TSource> current, Func<TSource, IEnumerable<TResult>> selector) {
		return current.Select(selector).Where(items => items != null).SelectMany(items => items);
	}

	/// <summary>
	/// Joins the items' text with the separator, e.g. "a b c".
	/// </summary>
	public static string ToSequenceString<T>(this IEnumerable<T> current, string separator) {
		return current.ToSequenceString(string.Empty, string.Empty, separator);
	}

	/// <summary>
	/// Joins the items' text between start and end, e.g. "{1, 2, 3}"; null items give empty text.
	/// </summary>
	public static string ToSequenceString<T>(this IEnumerable<T> current, string start, string end, string separator) {
		return current.ToSequenceString(start, end, separator, x => x?.ToString() ?? string.Empty);
	}

	public static string ToSequenceString<T>(this IEnumerable<T> current, string start, string end, string separator, Func<T, string> formatter) {
		var builder = new StringBuilder(start);
		var first = true;

		foreach (var item in current) {
			if (!first) {
				builder.Append(separator);
			}
			builder.Append(formatter(item));
			first = false;
		}

		return builder.Append(end).ToString();
	}

	/// <summary>
	/// Returns the sequence itself when it already is an array, otherwise a new array.
	/// </summary>
	public static T[] AsArray<T>(this IEnumerable<T> current) {
		return current as T[] ?? current.ToArray();
	}

	/// <summary>
	/// Returns the sequence itself when it already is a list, otherwise a new list.
	/// </summary>
	public static IList<T> AsList<T>(this IEnumerable<T> current) {
		return current as IList<T> ?? current.ToList();
	}

	public static IList<T> AsSortedList<T>(this IEnumerable<T> current, IComparer<T> comparer, bool distinct) {
		return current.AsList().AsSortedList(comparer, distinct);
	}

	public static IList<T> ToSortedList<T>(this IEnumerable<T> current) {
		return current.ToList().ToSortedList();
	}

	/// <summary>
	/// True when every item satisfies every predicate.
	/// </summary>
	public static bool All<T>(this IEnumerable<T> current, params Func<T, bool>[] predicates) {
		return current.All(item => predicates.All(predicate => predicate(item)));
	}

	/// <summary>
	/// True when every item equals the first one (by the type's default equality, so nulls match
	/// each other and NaN matches NaN); an empty sequence counts as all the same.
	/// </summary>
	/// <summary>
	/// True when more than <paramref name="count"/> items (matching <paramref name="predicate"/>, if given) are present; stops at the first one over.
	/// </summary>
	public static bool CountGreaterThan<T>(this IEnumerable<T> current, int count, Func<T, bool> predicate = null) {
		int found = 0;
		foreach (var item in current) {
			if (predicate != null && !predicate(item))
				continue;
			if (++found > count)
				return true;
		}
		return false;
	}

	/// <summary>
	/// True when fewer than <paramref name="count"/> items (matching <paramref name="predicate"/>, if given) are present.
	/// </summary>
	public static bool CountLesserThan<T>(this IEnumerable<T> current, int count, Func<T, bool> predicate = null) =>
		!current.CountGreaterThan(count - 1, predicate);

	/// <summary>
	/// True when at least <paramref name="count"/> items (matching <paramref name="predicate"/>, if given) are present.
	/// </summary>
	public static bool CountGreaterOrEqualThan<T>(this IEnumerable<T> current, int count, Func<T, bool> predicate = null) =>
		current.CountGreaterThan(count - 1, predicate);

	/// <summary>
	/// True when exactly <paramref name="count"/> items (matching <paramref name="predicate"/>, if given) are present.
	/// </summary>
	public static bool CountEquals<T>(this IEnumerable<T> current, int count, Func<T, bool> predicate = null) =>
		current.CountGreaterOrEqualThan(count, predicate) && !current.CountGreaterThan(count, predicate);

	public static bool AllTheSame<T>(this IEnumerable<T> current) {
		using var enumerator = current.GetEnumerator();

		if (!enumerator.MoveNext())
			return true;

		var first = enumerator.Current;
		var comparer = EqualityComparer<T>.Default;

		while (enumerator.MoveNext()) {
			if (!comparer.Equals(first, enumerator.Current))
				return false;
		}

		return true;
	}

	/// <summary>
	/// The first item after <paramref name="current" /> that satisfies the predicate; when
	/// <paramref name="circular" /> the search goes on from the start up to (not including) the
	/// current item. With the current item not in the sequence the search starts at the first item.
	/// Default when no item fits.
	/// </summary>
	public static T NextOrDefault<T>(this IEnumerable<T> current, T item, Func<T, bool> predicate, bool circular) {
		var list = current.ToList();
		var index = list.IndexOf(item);
		var count = circular ? list.Count - 1 : list.Count - 1 - index;

		if (index < 0) {
			index = -1;
			count = list.Count;
		}

		for (var i = 1; i <= count; i++) {
			var candidate = list[(index + i) % list.Count];

			if (predicate(candidate))
				return candidate;
		}

		return default;
	}

	/// <summary>
	/// The items of this sequence followed by those of the others, in order.
	/// </summary>
	public static IEnumerable<T> Merge<T>(this IEnumerable<T> current, params IEnumerable<T>[] others) {
		return others.Aggregate(current, (merged, other) => merged.Concat(other));
	}

	/// <summary>
	/// The items of this sequence followed by the given items, in order.
	/// </summary>
	public static IEnumerable<T> Merge<T>(this IEnumerable<T> current, params T[] items) {
		return current.Concat(items);
	}

	/// <summary>
	/// The count items of this sequence that start at the start position (fewer when the sequence ends first).
	/// </summary>
	public static IEnumerable<T> ToSubEnumerable<T>(this IEnumerable<T> current, int start, int count) {
		return current.Skip(start).Take(count);
	}

	/// <summary>
	/// A sequence holding just this item.
	/// </summary>
	public static IEnumerable<T> ToEnumerable<T>(this T item) {
		yield return item;
	}

	public static void DisposeAll<T>(this IEnumerable<T> current) where T : IDisposable {
		foreach (var item in current.ToList()) {
			item?.Dispose();
		}
	}

	/// <summary>
	/// Disposes the items that are disposable and skips the others.
	/// </summary>
	public static void TryDisposeAll<T>(this IEnumerable<T> current) {
		foreach (var item in current.ToList()) {
			item.TryDisposeIfPossible();
		}
	}

	/// <summary>
	/// The enumerator that takes no lock: a thread-safe collection's own unsafe enumerator, the
	/// plain enumerator of any other sequence. The caller holds the lock while using it.
	/// </summary>
	public static IEnumerator<T> GetUnsafeEnumerator<T>(this IEnumerable<T> current) {
		return current is IThreadSafeEnumerable<T> threadSafe ? threadSafe.GetUnsafeEnumerator() : current.GetEnumerator();
	}

	/// <summary>
	/// Packs the flags into an integer of type T, the first flag as bit 0.
	/// </summary>
	public static T ToBitwise<T>(this IEnumerable<bool> bits) {
		ulong value = 0;
		var index = 0;

		foreach (var bit in bits) {
			if (bit) {
				value |= 1UL << index;
			}
			index++;
		}

		return (T)Convert.ChangeType(value, typeof(T).IsEnum ? Enum.GetUnderlyingType(typeof(T)) : typeof(T));
	}

	/// <summary>
	/// The items that are not null, in order.
	/// </summary>
	public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> current) where T : class {
		return current.Where(item => item != null);
	}

	/// <summary>
	/// The items that are also <typeparamref name="TResult" /> and, seen as one, satisfy the predicate (all of them when none is given), in order.
	/// </summary>
	public static IEnumerable<TSource> WhereOfType<TSource, TResult>(this IEnumerable<TSource> current, Func<TResult, bool> predicate = null) {
		foreach (var item in current) {
			if (item is TResult result && (predicate == null || predicate(result)))
				yield return item;
		}
	}

	/// <summary>
	/// True when every one of <paramref name="values" /> is among the items.
	/// </summary>
	public static bool ContainsAll<T>(this IEnumerable<T> current, IEnumerable<T> values) {
		var items = new HashSet<T>(current);
		return values.All(items.Contains);
	}

	/// <summary>
	/// Runs the action on every item, in order.
	/// </summary>
	public static void ForEach<T>(this IEnumerable<T> current, Action<T> action) {
		foreach (var item in current) {
			action(item);
		}
	}

	/// <summary>
	/// The sequence as a list sorted ascending with the default comparer.
	/// </summary>
	public static IList<T> AsSortedList<T>(this IEnumerable<T> current) {
		return current.AsList().AsSortedList();
	}

	/// <summary>
	/// The items of a non-generic sequence, cast to T, in a new array.
	/// </summary>
	public static T[] ToArray<T>(this IEnumerable current) {
		return current.Cast<T>().ToArray();
	}

	/// <summary>
	/// True when any item of a non-generic sequence satisfies the predicate.
	/// </summary>
	public static bool Any(this IEnumerable current, Func<object, bool> predicate) {
		return Enumerable.Any(current.Cast<object>(), predicate);
	}

	/// <summary>
	/// The projections of the items of a non-generic sequence.
	/// </summary>
	public static IEnumerable<TResult> Select<TResult>(this IEnumerable current, Func<object, TResult> selector) {
		return Enumerable.Select(current.Cast<object>(), selector);
	}

	/// <summary>
	/// The items that are instances of the type, as a sequence of that type (an IEnumerable&lt;type&gt;).
	/// </summary>
	public static IEnumerable OfType(this IEnumerable current, Type type) {
		var items = current.Cast<object>().Where(type.IsInstanceOfType);
		return (IEnumerable)castMethod.MakeGenericMethod(type).Invoke(null, new object[] { items });
	}

	/// <summary>
	/// The items, cast to the type, in a new List&lt;type&gt;.
	/// </summary>
	public static IList ToList(this IEnumerable current, Type type) {
		var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
		foreach (var item in current) {
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Starts the selector on every item at once and gives the results, in the items' order, when all have ended.
	/// </summary>
	public static Task<TResult[]> SelectAsync<TSource, TResult>(this IEnumerable<TSource> current, Func<TSource, Task<TResult>> selector) {
		return Task.WhenAll(current.Select(selector));
	}

	/// <summary>
	/// As <see cref="SelectAsync{TSource, TResult}(IEnumerable{TSource}, Func{TSource, Task{TResult}})" />, with the item's index.
	/// </summary>
	public static Task<TResult[]> SelectAsync<TSource, TResult>(this IEnumerable<TSource> current, Func<TSource, int, Task<TResult>> selector) {
		return Task.WhenAll(current.Select(selector));
	}

	private static readonly System.Reflection.MethodInfo castMethod = typeof(Enumerable).GetMethod(nameof(Enumerable.Cast));

	/// <summary>
	/// True when every item is a <typeparamref name="T" /> (and, with <paramref name="predicate" />, satisfies it); true for no items.
	/// </summary>
	public static bool AllOfType<T>(this IEnumerable current, Func<T, bool> predicate = null) {
		foreach (var item in current) {
			if (!(item is T typed) || (predicate != null && !predicate(typed)))
				return false;
		}
		return true;
	}

	/// <summary>
	/// <paramref name="any" />: some item is a <typeparamref name="T" /> satisfying <paramref name="predicate" /> (when given);
	/// <paramref name="all" />: every item is a <typeparamref name="T" />.
	/// </summary>
	public static void AnyAllOfType<T>(this IEnumerable current, out bool any, out bool all, Func<T, bool> predicate = null) {
		any = false;
		all = true;
		foreach (var item in current) {
			if (item is T typed) {
				if (predicate == null || predicate(typed))
					any = true;
			}
			else
				all = false;
		}
	}
}
