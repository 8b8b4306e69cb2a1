using DalroVio.Interfaces;

namespace DalroVio.Extensions;

/// <summary>
/// Walks up a tree of <see cref="IChildBase{T}" /> nodes.
/// </summary>
public static class IChildBaseExtensions
{
	/// <summary>
	/// The first of <paramref name="current" /> and its parents, nearest first, that satisfies <paramref name="predicate" />;
	/// null when none does.
	/// </summary>
	public static T FindUp<T>(this T current, Func<T, bool> predicate) where T : class, IChildBase<T> {
		for (var node = current; node != null; node = node.Parent) {
			if (predicate(node))
				return node;
		}
		return null;
	}
}
