using System.Net.NetworkInformation;

namespace DalroVio.Utilities
{
	/// <summary>
	/// Cached list of the machine's network interfaces; reading them is slow, so callers reuse the
	/// last list unless they ask for a refresh (e.g. after an address change).
	/// </summary>
	public static class NetworkInterfaceHelper
	{
		private static readonly object m_syncRoot = new object();
		private static NetworkInterface[] m_interfaces;

		public static NetworkInterface[] GetAllNetworkInterfaces(bool refresh = false)
		{
			lock (m_syncRoot)
			{
				if (refresh || m_interfaces == null)
				{
					m_interfaces = NetworkInterface.GetAllNetworkInterfaces();
				}

				return m_interfaces;
			}
		}
	}
}
