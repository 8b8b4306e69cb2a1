/*
 * Compares two objects by their GlobalIndex when both implement ISupportGlobalIndex; one shared
 * instance is exposed through Default. If either argument is null, or either lacks the interface,
 * the result is 0, so such items count as equal to everything during a sort.
 */
using System;
using System.Collections;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Comparers
{
	public class ChannelComparer : IComparer
	{
		private static class Instancer
		{
			internal static readonly ChannelComparer _Instance = new ChannelComparer();
		}

		public static ChannelComparer Default
		{
			get
			{
				return Instancer._Instance;
			}
		}

		public Int32 Compare(Object x, Object y)
		{
			int index1 = 0, index2 = 0;
			if (x != null && y != null)
			{
				if (x is ISupportGlobalIndex && y is ISupportGlobalIndex)
				{
					index1 = ((ISupportGlobalIndex)x).GlobalIndex;
					index2 = ((ISupportGlobalIndex)y).GlobalIndex;
				}

				// Index 3 against index 5 gives -1, and 5 against 3 gives 1. Comparing the indexes
				// instead of subtracting them avoids overflow at extreme values.
				int result = 0;
				if (index1 > index2)
					result = 1;
				else if (index1 < index2)
					result = -1;

				return result;
			}

			return 0;
		}
	}
}
