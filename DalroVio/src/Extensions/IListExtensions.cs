/*
 * Adds helpers to generic and non-generic lists: in-place shuffling and swapping, searches that
 * can start at an offset, slicing into copies, sorting and merging, binary search with sorted
 * insertion, and adds that skip duplicates. The sorting path runs from ToSortedList into
 * AsSortedList. AsSortedList splits a list in halves recursively and joins the sorted halves
 * through MergeSort, which builds a new List<T>. AddSorted relies on BinarySearch returning the
 * bitwise complement of the insertion point when the item is absent. The IThreadSafeList overload
 * of AddSorted takes the list's write lock and then calls the plain non-generic overload.
 */
using DalroVio.Collections.Threading;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Interfaces;

namespace DalroVio.Extensions;
public static class IListExtensions
{
	/// <summary>
	/// One generator shared by all Shuffle calls.
	/// </summary>
	private static Random rng = new Random();

	/// <summary>
	/// Fisher–Yates shuffle in place. As n walks down from Count-1 to 1, slot n is swapped with a
	/// random index k in 0..n, so every permutation is equally likely given a uniform generator.
	/// Lists of 0 or 1 elements are left unchanged.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list) {
		int n = list.Count;
		while (n > 1) {
			n--;
			int k = rng.Next(n + 1);
			T value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
	}

	/// <summary>
	/// Each item of removelist goes through IList.Remove, which drops only the first equal element
	/// per call, so a value listed twice removes two occurrences.
	/// </summary>
	public static void RemoveRange(this System.Collections.IList list, System.Collections.IEnumerable removelist) {
		foreach (object o in removelist) {
			list.Remove(o);
		}
	}

	public static void Swap(this System.Collections.IList list, int index, int destinationIndex) {
		object item = list[index];
		list[index] = list[destinationIndex];
		list[destinationIndex] = item;
	}

	/// <summary>
	/// Swaps count pairs one at a time, element index+i with element destinationIndex+i for i from
	/// 0 to count-1; e.g. index 0, destination 4 and count 2 swap 0 with 4, then 1 with 5.
	/// </summary>
	public static void Swap(this System.Collections.IList list, int index, int destinationIndex, int count) {
		for (int i = 0; i < count; i++) {
			list.Swap(i + index, i + destinationIndex);
		}
	}

	public static void Swap<T>(this IList<T> list, int index, int destinationIndex) {
		T item = list[index];
		list[index] = list[destinationIndex];
		list[destinationIndex] = item;
	}

	/// <summary>
	/// Generic counterpart of the ranged swap, pairing index+i with destinationIndex+i.
	/// </summary>
	public static void Swap<T>(this IList<T> list, int index, int destinationIndex, int count) {
		for (int i = 0; i < count; i++) {
			list.Swap(i + index, i + destinationIndex);
		}
	}

	/// <summary>
	/// Returns the index of the first element that matches the specified predicate.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="source"></param>
	/// <param name="predicate"></param>
	/// <returns></returns>
	public static int IndexOf<T>(this IList<T> source, Predicate<T> predicate) {
		return source.IndexOf(0, predicate);
	}

	public static int IndexOf<T>(this IList<T> source, int offset, T item) {
		// Matching uses static object.Equals, so null items compare equal to a null target without
		// throwing.
		return source.IndexOf(offset, current => Equals(current, item));
	}

	/// <summary>
	/// Linear scan from offset to the end, returning the first matching index, or -1 when nothing
	/// matches or offset is at or past Count.
	/// </summary>
	public static int IndexOf<T>(this IList<T> source, int offset, Predicate<T> predicate) {
		for (int i = offset; i < source.Count; i++) {
			if (predicate(source[i])) {
				return i;
			}
		}

		return -1;
	}

	public static int IndexOf(this System.Collections.IList source, Predicate<object> predicate) {
		return source.IndexOf(0, predicate);
	}

	public static int IndexOf(this System.Collections.IList source, int offset, object item) {
		return source.IndexOf(offset, current => Equals(current, item));
	}

	public static int IndexOf(this System.Collections.IList source, int offset, Predicate<object> predicate) {
		for (int i = offset; i < source.Count; i++) {
			if (predicate(source[i])) {
				return i;
			}
		}

		return -1;
	}


	public static IList<T> ToSortedList<T>(this IList<T> source) {
		return source.ToSortedList(false);
	}

	/// <summary>
	/// A list of 0 or 1 elements is copied here because AsSortedList would hand back the source
	/// object itself; larger lists come back as new lists from the merge.
	/// </summary>
	public static IList<T> ToSortedList<T>(this IList<T> source, bool distinct) {
		if (source.Count <= 1) {
			return new List<T>(source);
		} else {
			return source.AsSortedList(Comparer<T>.Default, distinct);
		}
	}

	public static IList<T> ToSortedList<T>(this IList<T> source, IComparer<T> comparer) {
		return source.ToSortedList(comparer, false);
	}

	public static IList<T> ToSortedList<T>(this IList<T> source, IComparer<T> comparer, bool distinct) {
		if (source.Count <= 1) {
			return new List<T>(source);
		} else {
			return source.AsSortedList(comparer, distinct);
		}
	}

	public static IList<T> AsSortedList<T>(this IList<T> source, IComparer<T> comparer) {
		return source.AsSortedList(comparer, false);
	}

	/// <summary>
	/// Top-down merge sort: the list is split at Count/2 (5 elements give halves of 2 and 3), each
	/// half is sorted recursively, and the sorted halves are joined. Lists of 0 or 1 elements are
	/// returned as the same instance, not copied.
	/// </summary>
	public static IList<T> AsSortedList<T>(this IList<T> source, IComparer<T> comparer, bool distinct) {
		if (source.Count > 1) {
			int middle = source.Count / 2;
			var left = source.ToSubList(0, middle).AsSortedList(comparer, distinct);
			var right = source.ToSubList(middle, source.Count - middle).AsSortedList(comparer, distinct);

			// When the last element of the left half does not sort after the first element of the
			// right half, the halves are already in order and are concatenated without a merge;
			// e.g. [1,2] and [3,4] give [1,2,3,4] directly.
			if (left.Count == 0 || right.Count == 0 || comparer.Compare(left[left.Count - 1], right[0]) > 0) {
				return left.MergeSort(right, comparer, distinct);
			} else {
				var newList = new List<T>(left);
				newList.AddRange(right);
				return newList;
			}
		} else {
			return source;
		}
	}

	/// <summary>
	/// Sorts the source list and returns a new list.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="source"></param>
	/// <returns></returns>
	public static IList<T> AsSortedList<T>(this IList<T> source) {
		return source.AsSortedList(false);
	}

	public static IList<T> AsSortedList<T>(this IList<T> source, bool distinct) {
		return source.AsSortedList(Comparer<T>.Default, distinct);
	}

	/// <summary>
	/// Copies from offset to the end; an offset equal to Count gives an empty array.
	/// </summary>
	public static T[] ToArray<T>(this IList<T> source, int offset) {
		return source.ToArray(offset, source.Count - offset);
	}

	public static T[] ToArray<T>(this IList<T> source, int offset, int count) {
		T[] array = new T[count];
		for (int i = 0; i < count; i++) {
			array[i] = source[i + offset];
		}

		return array;
	}

	public static IList<T> MergeSort<T>(this IList<T> source, IList<T> list, bool distinct) {
		return source.MergeSort(list, Comparer<T>.Default, distinct);
	}

	/// <summary>
	/// Assumes that the current list has already been sorted to improve performance.  Doing this will save you a lot of CPU overhead if the lists are huge.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="sortedSource"></param>
	/// <param name="sortedList"></param>
	/// <param name="comparer"></param>
	/// <returns></returns>
	public static IList<T> MergeSort<T>(this IList<T> sortedSource, IList<T> sortedList, IComparer<T> comparer) {
		return sortedSource.MergeSort(sortedList, comparer, false);
	}

	/// <summary>
	/// Two-pointer merge of two lists already sorted by comparer into a new list; neither input is
	/// changed. On a tie the sortedSource element goes first, followed by the sortedList element
	/// unless distinct is set. Distinct only drops such cross-list pairs, not repeats inside one
	/// list. Example: [1,3] and [1,2] give [1,1,2,3], or [1,2,3] with distinct.
	/// </summary>
	public static IList<T> MergeSort<T>(this IList<T> sortedSource, IList<T> sortedList, IComparer<T> comparer, bool distinct) {
		var newList = new List<T>();

		int listPos = 0, sourceListPos = 0;
		while (sourceListPos < sortedSource.Count && listPos < sortedList.Count) // In both lists
		{
			if (comparer.Compare(sortedSource[sourceListPos],
								sortedList[listPos]) == 0) {
				newList.Add(sortedSource[sourceListPos]);
				if (!distinct) {
					newList.Add(sortedList[listPos]);
				}

				sourceListPos++;
				listPos++;
			} else if (comparer.Compare(sortedSource[sourceListPos],
										sortedList[listPos]) < 0) {
				newList.Add(sortedSource[sourceListPos]);
				sourceListPos++;
			} else {
				newList.Add(sortedList[listPos]);
				listPos++;
			}
		}

		// Once one list is used up, the remainder of the other is already in order and is appended
		// as is.
		while (sourceListPos < sortedSource.Count) // In the source list
		{
			newList.Add(sortedSource[sourceListPos++]);
		}

		while (listPos < sortedList.Count) // In the list list
		{
			newList.Add(sortedList[listPos++]);
		}

		return newList;
	}

	/// <summary>
	/// Copies count elements starting at offset into a new List&lt;T&gt;, so later changes to
	/// source do not show in the result.
	/// </summary>
	public static IList<T> ToSubList<T>(this IList<T> source, int offset, int count) {
		var newList = new List<T>();
		for (int i = 0; i < count; i++) {
			newList.Add(source[i + offset]);
		}

		return newList;
	}

	/// <summary>
	/// ReadOnlyCollection is a read-only view over current, not a copy, so later changes to current
	/// show through it.
	/// </summary>
	public static ReadOnlyCollection<T> AsReadOnly<T>(IList<T> current) {
		return new ReadOnlyCollection<T>(current);
	}

	public static ThreadSafeList<T> AsThreadSafe<T>(this IList<T> current) {
		return current.AsThreadSafe(new ReaderWriterLockSlim());
	}

	/// <summary>
	/// An existing ThreadSafeList is returned as it is, and readWriteLock is then ignored; any
	/// other list is wrapped with the given lock.
	/// </summary>
	public static ThreadSafeList<T> AsThreadSafe<T>(this IList<T> current, ReaderWriterLockSlim readWriteLock) {
		return current as ThreadSafeList<T> ?? new ThreadSafeList<T>(current, readWriteLock, false);
	}

	/// <summary>
	/// Performs <see cref="List{T}.BinarySearch(T)"/> on the list, accepting <see cref="IComparer{T}"/>.
	/// </summary>
	public static int BinarySearch<T>(this IList<T> list, T item, IComparer<T> comparer = null) {
		return list.BinarySearch(0, list.Count, item, comparer);
	}

	/// <summary>
	/// Performs <see cref="List{T}.BinarySearch(int, int, T, IComparer{T})"/> on the list, accepting <see cref="IComparer{T}"/>.
	/// </summary>
	public static int BinarySearch<T>(this IList<T> list, int index, int count, T item, IComparer<T> comparer = null) {
		// A null comparer falls back to the type's default ordering.
		comparer ??= Comparer<T>.Default;

		var lo = index;
		var hi = index + count - 1;
		while (lo <= hi) {
			// The midpoint is lo plus half the span, so lo + hi is never summed and cannot
			// overflow for large indices.
			int i = lo + ((hi - lo) >> 1);
			int order = comparer.Compare(list[i], item);

			if (order == 0) {
				return i;
			}

			if (order < 0) {
				lo = i + 1;
			} else {
				hi = i - 1;
			}
		}

		// On a miss, lo is the insertion point that keeps the range sorted, and it is returned as
		// its bitwise complement, which is negative for any non-negative lo. Searching 4 in
		// [1,3,5]: i=1 (3<4) sets lo=2, then i=2 (5>4) sets hi=1, the loop ends, and the result is
		// ~2 = -3.
		return ~lo;
	}

	/// <inheritdoc cref="BinarySearch{T}(IList{T}, T, IComparer{T})"/>
	public static int BinarySearch(this IList list, object item, System.Collections.IComparer comparer = null) {
		return list.BinarySearch(0, list.Count, item, comparer);
	}

	/// <inheritdoc cref="BinarySearch{T}(IList{T}, int, int, T, IComparer{T})"/>
	public static int BinarySearch(this IList list, int index, int count, object item, System.Collections.IComparer comparer = null) {
		// Non-generic twin of the generic search above; a null comparer falls back to
		// Comparer.Default.
		comparer ??= System.Collections.Comparer.Default;

		var lo = index;
		var hi = index + count - 1;
		while (lo <= hi) {
			int i = lo + ((hi - lo) >> 1);
			int order = comparer.Compare(list[i], item);

			if (order == 0) {
				return i;
			}

			if (order < 0) {
				lo = i + 1;
			} else {
				hi = i - 1;
			}
		}

		return ~lo;
	}

	public static void AddSorted(this IList list, object item, System.Collections.IComparer comparer = null) {
		// A negative result is the complement of the insertion point, so ~ recovers it. On a hit,
		// the item goes in front of the equal element found. The list must already be sorted by
		// the same comparer for the position to be right.
		int index = list.BinarySearch(item, comparer);
		if (index < 0) {
			index = ~index;
		}

		list.Insert(index, item);
	}

	public static void AddSorted(this IThreadSafeList list, object item, System.Collections.IComparer comparer = null) {
		// The write token covers both the search and the insert, so they run under one write hold.
		// The cast to IList makes the call resolve to the plain overload instead of to this one.
		using (var writeLock = list.Lock.CreateWriteToken()) {
			writeLock.Acquire();
			((IList)list).AddSorted(item, comparer);
		}
	}

	public static void AddSorted<T>(this IList<T> list, T item, IComparer<T> comparer = null) {
		int index = list.BinarySearch(item, comparer);
		if (index < 0) {
			index = ~index;
		}

		list.Insert(index, item);
	}

	public static bool BinarySearchContains<T>(this List<T> list, int index, int count, T item, IComparer<T> comparer = null) {
		// The cast is needed because List<T> has its own instance BinarySearch with the same
		// parameters, and that method would otherwise be chosen over this extension.
		return ((IList<T>)list).BinarySearch(index, count, item, comparer) >= 0;
	}

	public static bool TryGetElementAt<T>(this IList<T> list, int index, [MaybeNullWhen(false)] out T element) {
		// Bounds are checked first, so an out-of-range index returns false instead of throwing.
		if (index >= 0 && index < list.Count) {
			element = list.ElementAt(index);
			return true;
		} else {
			element = default;
			return false;
		}
	}

	public static bool TryGetElementAt<TSource, TResult>(this IList<TSource> list, int index, [MaybeNullWhen(false)] out TResult element) {
		// Returns false when the index is out of range or the element is not a TResult; a null
		// element also fails the type test.
		if (list.TryGetElementAt(index, out var octElement)
			&& octElement is TResult octResult) {
			element = octResult;
			return true;
		} else {
			element = default;
			return false;
		}
	}

	/// <summary>
	/// Static object.Equals handles null elements and a null target without throwing.
	/// </summary>
	public static int IndexOf<T>(this IReadOnlyList<T> current, T element) {
		for (int i = 0; i < current.Count; i++) {
			if (Equals(current[i], element)) {
				return i;
			}
		}

		return -1;
	}

	public static bool IsEqual<T>(this IList<T> current, IList<T> other) where T : IValuesEquatable<T> {
		// A null selector makes the overload below compare the elements at matching positions.
		return current.IsEqual(other, default(Func<T, int>));
	}

	/// <summary>
	/// Lists with different counts are never equal. Without a selector, element i is checked
	/// against other[i] with IsEqual. With a selector, each element is checked against the first
	/// element of other whose selected key equals its own, so order does not matter. An element
	/// whose lookup yields null fails the comparison.
	/// </summary>
	public static bool IsEqual<T, TSelect>(this IList<T> current, IList<T> other, Func<T, TSelect> matchSelector)
		where T : IValuesEquatable<T>
		where TSelect : IEquatable<TSelect> {
		if (current.Count != other.Count) {
			return false;
		}

		for (int i = 0; i < current.Count; i++) {
			var val = current[i];
			T otherVal;
			if (matchSelector == null) {
				otherVal = other[i];
			} else {
				var mySel = matchSelector.Invoke(val);
				otherVal = other.FirstOrDefault(x => matchSelector.Invoke(x).Equals(mySel));
				if (otherVal == null) {
					return false;
				}
			}

			if (!val.IsEqual(otherVal)) {
				return false;
			}
		}

		return true;
	}

	public static bool AddIfNotExist<T>(this IList<T> current, T newItem) {
		// Duplicates are judged by the list's own Contains; the return value tells whether the
		// item was added.
		if (current.Contains(newItem)) {
			return false;
		}

		current.Add(newItem);
		return true;
	}

	/// <summary>
	/// Each add is visible to the next Contains check, so repeats inside newItems are added only
	/// once.
	/// </summary>
	public static void AddRangeIfNotExist<T>(this IList<T> current, IEnumerable<T> newItems) {
		foreach (T newItem in newItems) {
			current.AddIfNotExist(newItem);
		}
	}
}
