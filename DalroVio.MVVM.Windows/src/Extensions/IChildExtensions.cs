/*
 * Walks up the Parent chain of Caliburn.Micro children and lazily yields ancestors of type T that
 * pass an optional filter; a missing filter accepts every ancestor.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class IChildExtensions
	{
		public static IEnumerable<T> FindParents<T>(this IChild child, Predicate<T> predicate = null)
		{
			if (predicate == null)
				predicate = (p) => true;

			do
			{
				var parent = child.Parent;
				if (parent is T && predicate(((T)parent)))
					yield return (T)parent;

				// The climb ends at the first ancestor that is not an IChild, null included, after
				// that ancestor itself has been tested.
				child = parent as IChild;
			}
			while (child != null);
		}

		public static IEnumerable<T> FindUp<T>(this IChild child, Predicate<T> predicate = null)
		{
			if (predicate == null)
				predicate = (p) => true;

			if ((child is T) && predicate(((T) child)))
				yield return (T)child;

			foreach (var parent in child.FindParents(predicate))
				yield return parent;
		}
	}
}
