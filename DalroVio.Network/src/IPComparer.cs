using DalroVio.Extensions;
using System.Collections.Generic;
using System.Net;

namespace DalroVio.Network
{
	/// <summary>
	/// Compare 2 IPAddress class instances.
	/// </summary>
	public class IPComparer : IComparer<IPAddress>
	{
		/// <inheritdoc cref="DalroVio.Network.IPComparer"/>
		public int Compare(IPAddress x, IPAddress y)
		{
			// Compare is called on x, so x must not be null.
			return x.Compare(y);
		}
	}
}
