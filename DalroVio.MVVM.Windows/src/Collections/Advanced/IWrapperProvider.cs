using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.MVVM.Windows.Collections.Advanced
{
	/// <summary>
	/// Represents an object that can provide wrappers for a given source.
	/// </summary>
	/// <typeparam name="TSource">The source type.</typeparam>
	/// <typeparam name="TWrapper">The wrapper type.</typeparam>
	public interface IWrapperProvider<TSource, TWrapper>
	{
		/// <summary>
		/// Occurs when a wrapper is added that may correspond to a <typeparamref name="TSource"/>.
		/// </summary>
		event EventHandler<KeyValuePair<TSource, TWrapper>> WrapperAdded;

		/// <summary>
		/// Occurs when a wrapper is removed that may correspond to a <typeparamref name="TSource"/>.
		/// </summary>
		event EventHandler<KeyValuePair<TSource, TWrapper>> WrapperRemoved;

		/// <summary>
		/// Attempts to get a <typeparamref name="TWrapper"/> wrapper for the given <paramref name="source"/>.
		/// </summary>
		/// <param name="source">The source to wrap.</param>
		/// <param name="wrapper">The wrapped <paramref name="source"/>.</param>
		/// <returns>True if a wrapper is returned, otherwise false.</returns>
		bool TryGetWrapper(TSource source, [MaybeNullWhen(false)]out TWrapper wrapper);
	}
}
