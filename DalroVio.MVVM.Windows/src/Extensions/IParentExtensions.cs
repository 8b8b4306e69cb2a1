/*
 * Provides helpers for Caliburn.Micro parent-child trees. SyncParent keeps each child's Parent
 * pointing at the owner while items enter or leave an observable collection. GetChildrenFlattened
 * lazily lists the descendants reached through IParent children, never the starting parent itself,
 * in one of two orders; the non-generic and generic versions share the same logic.
 */
using Caliburn.Micro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class IParentExtensions
	{
		public static void SyncParent<TParent, TChild>(this TParent parent, IObservableCollection<TChild> collection)
			where TParent : IParent
			where TChild : IChild
		{
			collection.CollectionChanged += delegate (object s, NotifyCollectionChangedEventArgs e)
			{
				if (e.Action == NotifyCollectionChangedAction.Reset)
				{
					// A Reset event carries no item lists, so the sender, which is the collection
					// itself, is walked and every current TChild item is given this parent.
					if (s != null)
						foreach (var child in (s as IEnumerable))
							if (child is TChild)
							{
								var newChild = (TChild)child;
								newChild.Parent = parent;
							}
				}
				// A Move lists the moved item as both new and old; it stays a child of this parent.
				else if (e.Action != NotifyCollectionChangedAction.Move)
				{
					// Add, Remove and Replace events arrive here; items that are not TChild are
					// skipped.
					if (e.NewItems != null)
						foreach (var child in e.NewItems)
							if (child is TChild)
							{
								var newChild = (TChild)child;
								newChild.Parent = parent;
							}

					if (e.OldItems != null)
						foreach (var child in e.OldItems)
							if (child is TChild)
							{
								var oldChild = (TChild)child;
								oldChild.Parent = null;
							}
				}
			};
		}

		public enum TraversalMode	{DepthFirst, BreadthFirst};
		public static IEnumerable GetChildrenFlattened(this IParent parent, TraversalMode mode = TraversalMode.DepthFirst)
		{
			if (mode == TraversalMode.DepthFirst)
				return GetChildrenFlattenInDepthFirst(parent);

			return GetChildrenFlattenInBreadthFirst(parent);
		}

		public static IEnumerable<T> GetChildrenFlattened<T>(this IParent<T> parent, TraversalMode mode = TraversalMode.DepthFirst)
		{
			if (mode == TraversalMode.DepthFirst)
				return GetChildrenFlattenInDepthFirst(parent);

			return GetChildrenFlattenInBreadthFirst(parent);
		}

		private static IEnumerable GetChildrenFlattenInDepthFirst(this IParent parent)
		{
			// A list serves as a stack. A node's children are yielded at once, and those that are
			// parents are inserted at the front in their own order, so their subtrees are expanded
			// next, first child first. Example: with A and B under the root, A1 under A, A11 under
			// A1 and B1 under B, the order is A, B, A1, A11, B1, where breadth-first gives A, B,
			// A1, B1, A11.
			var stack = new List<IParent>() { parent };
			while (stack.Count > 0)
			{
				var current = stack[0];
				stack.RemoveAt(0);
				int index = 0;

				foreach (var currentChild in current.GetChildren())
				{
					yield return currentChild;
					if (currentChild is IParent)
						stack.Insert(index++, (IParent)currentChild);
				}
			}
		}

		private static IEnumerable<T> GetChildrenFlattenInDepthFirst<T>(this IParent<T> parent)
		{
			var stack = new List<IParent<T>>() { parent };
			while (stack.Count > 0)
			{
				var current = stack[0];
				stack.RemoveAt(0);
				int index = 0;

				foreach (var currentChild in current.GetChildren())
				{
					yield return currentChild;
					if (currentChild is IParent<T>)
						stack.Insert(index++, (IParent<T>)((object)currentChild));
				}
			}
		}

		private static IEnumerable GetChildrenFlattenInBreadthFirst(this IParent parent)
		{
			// A queue gives level order: all children of one node, then the children of those
			// children in turn.
			var queue = new Queue<IParent>();
			queue.Enqueue(parent);
			while (queue.Count > 0)
			{
				var currentNode = queue.Dequeue();
				foreach(var child in currentNode.GetChildren())
				{
					yield return child;
					if (child is IParent)
						queue.Enqueue((IParent)child);
				}
			}
		}

		private static IEnumerable<T> GetChildrenFlattenInBreadthFirst<T>(this IParent<T> parent)
		{
			var queue = new Queue<IParent<T>>();
			queue.Enqueue(parent);
			while (queue.Count > 0)
			{
				var currentNode = queue.Dequeue();
				foreach (var child in currentNode.GetChildren())
				{
					yield return child;
					if (child is IParent<T>)
						queue.Enqueue(((IParent<T>)((object)child)));
				}
			}
		}
	}
}
