/*
 * Compares dotted IP strings numerically, part by part, and orders null before any non-null
 * string.
 */
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Network
{
	/// <summary>
	/// Compares 2 IP Strings.
	/// </summary>
	public class IPStringComparer : IComparer<string>
	{
		/// <inheritdoc cref="DalroVio.Network.IPComparer"/>
		public int Compare(string a, string b)
		{
			if(a == null && b == null)
			{
				return 0;
			}

			if(a == null)
			{
				return -1;
			}

			if(b == null)
			{
				return 1;
			}
			
			return a.Split('.')
				.Zip(b.Split('.'), (x, y) =>
				{
					int bX;
					int bY;

					try
					{
						bX = int.Parse(x);
						bY = int.Parse(y);
					}
					catch(System.Exception)
					{
						// If either part fails to parse, the pair counts as equal and the
						// comparison moves on to the next part.
						bX = 0;
						bY = 0;
					}

					return bX.CompareTo(bY);
				})
				.FirstOrDefault(i => i != 0);
		}
	}
}
