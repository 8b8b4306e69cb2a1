/*
 * Flattens a tree of source wrappers. Group wrappers are descended into through their Childrens
 * lists, and the sources found inside them are merged with the top-level SourceWrapper items. A
 * null list yields nothing, and the work is deferred until the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Extensions
{
	public static class BaseSourceWrapperExtensions
	{
		public static IEnumerable<SourceWrapper> GetSourceWrappersRecursive(this IReadOnlyList<BaseSourceWrapper> wrappers)
		{
			if (wrappers == null)
				yield break;

			IEnumerable<SourceGroupWrapper> sourceGroup = wrappers.OfType<SourceGroupWrapper>();
			// Each group recurses into its own children, so groups nested at any depth are
			// reached. A null Childrens list ends at the null check above instead of throwing.
			IEnumerable<SourceWrapper> childrenSources = sourceGroup.SelectMany(x => x.Childrens.GetSourceWrappersRecursive());

			foreach (SourceWrapper item in childrenSources.Merge(wrappers.OfType<SourceWrapper>()))
				yield return item;
		}
	}
}
