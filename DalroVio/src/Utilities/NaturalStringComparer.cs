using System;
using System.Collections.Generic;

namespace DalroVio.Utilities
{
	/// <summary>
	/// Compares strings in natural order: runs of digits compare by their number, so "a2" comes before "a10"; the text
	/// between them compares with the given <see cref="StringComparison" />.
	/// </summary>
	public class NaturalStringComparer : IComparer<string>
	{
		public static readonly NaturalStringComparer OrdinalIgnoreCase = new NaturalStringComparer(StringComparison.OrdinalIgnoreCase);

		private readonly StringComparison m_Comparison;

		public NaturalStringComparer(StringComparison comparison)
		{
			m_Comparison = comparison;
		}

		public int Compare(string x, string y)
		{
			if (ReferenceEquals(x, y))
				return 0;
			if (x == null)
				return -1;
			if (y == null)
				return 1;

			int ix = 0, iy = 0;
			while (ix < x.Length && iy < y.Length)
			{
				int ex = RunEnd(x, ix);
				int ey = RunEnd(y, iy);
				int result;
				if (char.IsAsciiDigit(x[ix]) && char.IsAsciiDigit(y[iy]))
				{
					// Numbers compare by value: leading zeros dropped, then the longer number is the greater one.
					string nx = x.Substring(ix, ex - ix).TrimStart('0');
					string ny = y.Substring(iy, ey - iy).TrimStart('0');
					result = nx.Length != ny.Length ? nx.Length.CompareTo(ny.Length) : string.CompareOrdinal(nx, ny);
					if (result == 0)
						result = (ex - ix).CompareTo(ey - iy);
				}
				else
				{
					result = string.Compare(x.Substring(ix, ex - ix), y.Substring(iy, ey - iy), m_Comparison);
				}
				if (result != 0)
					return result;
				ix = ex;
				iy = ey;
			}
			return (x.Length - ix).CompareTo(y.Length - iy);
		}

		/// <summary>
		/// Returns the end of the run of digits or of non-digits that starts at <paramref name="start" />.
		/// </summary>
		private static int RunEnd(string s, int start)
		{
			bool digit = char.IsAsciiDigit(s[start]);
			int end = start + 1;
			while (end < s.Length && char.IsAsciiDigit(s[end]) == digit)
				end++;
			return end;
		}
	}
}
