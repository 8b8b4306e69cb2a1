using DalroVio.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace DalroVio.Network
{
	/// <summary>
	/// IPAvailablesManager.
	/// </summary>
	public class IPAvailablesManager
	{
		/// <summary>
		/// The bar IP prefix.
		/// </summary>
		private readonly string m_barIpPrefix;

		/// <summary>
		/// The bar mask CIDR.
		/// </summary>
		private readonly int m_barMaskCIDR;

		/// <summary>
		/// Gets the chosen IP.
		/// </summary>
		public IPAddress IPChosen { get; }

		/// <summary>
		/// Gets the maximum ip.
		/// </summary>
		public IPAddress MaxIP { get; }

		/// <summary>
		/// Gets the minimum ip.
		/// </summary>
		public IPAddress MinIP { get; }

		/// <summary>
		/// Gets the network combining IP bar and mask.
		/// </summary>
		/// <value>
		/// The network.
		/// </value>
		public IPAddress Network { get; }

		/// <summary>
		/// Gets the subnetmask for IP AddressRange.
		/// </summary>
		public IPAddress SubnetMask { get; }

		#region Contructors

		/// <summary>
		/// Initializes a new instance of the <see cref="IPAvailablesManager"/> class.
		/// </summary>
		/// <param name="ip">The ip.</param>
		/// <param name="mask">The mask.</param>
		/// <exception cref="System.Exception">mask not valid, get -{mask}</exception>
		public IPAvailablesManager(IPAddress ip, IPAddress mask)
		{
			byte[] ipAdd = ip.GetAddressBytes();
			byte[] maskAdd = mask.GetAddressBytes();
			string barMask = GetBinaryIPStringFromIp(maskAdd);

			if (!IsValidSubnetMask(barMask))
			{
				throw new Exception("mask not valid, get ->" + mask);
			}

			this.m_barMaskCIDR = barMask.Trim('0').Length;

			this.IPChosen = ip;
			this.SubnetMask = mask;

			this.Network = getIpFromOctets(ipAdd[0] & maskAdd[0], ipAdd[1] & maskAdd[1], ipAdd[2] & maskAdd[2], ipAdd[3] & maskAdd[3]);
			this.MinIP = getIpFromOctets(ipAdd[0] & maskAdd[0], ipAdd[1] & maskAdd[1], ipAdd[2] & maskAdd[2], (ipAdd[3] & maskAdd[3]) + 1);

			this.m_barIpPrefix = GetBinaryIPStringFromIp(this.MinIP).Substring(0, this.m_barMaskCIDR);

			// The host bits are filled with ones up to bit 31 and the last bit is set to 0, which
			// gives the highest address below broadcast. Example: a /24 prefix gives
			// 192.168.1.254.
			string binaryMaxIp = this.m_barIpPrefix.PadRight(31, '1') + 0;

			this.MaxIP = GetIpFromBinaryIPString(binaryMaxIp);
		}

		/// <summary>
		/// Gets the ip chain by string.
		/// </summary>
		/// <param name="a">a.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <param name="d">The d.</param>
		/// <returns></returns>
		private static IPAddress getIpFromOctets(int a, int b, int c, int d)
		{
			// Carries any overflow into the next octet. It subtracts 255 instead of 256, so 256
			// becomes 1 in the lower octet plus a carry of one.
			while (d > 255)
			{
				d-=255;
				c +=1;
			}

			while (c > 255)
			{
				c-=255;
				b +=1;
			}

			while (b > 255)
			{
				b-=255;
				a +=1;
			}

			// When the top octet overflows, the result falls back to 0.0.0.1.
			if (a > 255)
			{
				a = 0;
				b = 0;
				c = 0;
				d = 1;
			}

			return IPAddress.Parse($"{a}.{b}.{c}.{d}");
		}

		#endregion Contructors

		#region Static methods

		/// <summary>
		/// Pings the asynchronous.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <returns></returns>
		private static Task<KeyValuePair<IPAddress, PingReply>> pingAsync(IPAddress address)
		{
			var tcs = new TaskCompletionSource<KeyValuePair<IPAddress, PingReply>>();

			_ = Task.Factory.StartNew(async () =>
			{
				try
				{
					var ping = new Ping();

					// The timeout is 5 ms. A failed send is reported as a null reply and is never
					// a faulted task, so callers can always read Result.
					var reply = await ping.SendPingAsync(address, 5);

					tcs.SetResult(new KeyValuePair<IPAddress, PingReply>(address, reply));
				}
				catch (Exception)
				{
					tcs.SetResult(new KeyValuePair<IPAddress, PingReply>(address, null));
				}
			});

			return tcs.Task;
		}

		/// <summary>
		/// Gets the binary ip string from ip.
		/// </summary>
		/// <param name="ipAdd">The ip add.</param>
		/// <returns></returns>
		public static string GetBinaryIPStringFromIp(IPAddress ipAdd)
		{
			return GetBinaryIPStringFromIp(ipAdd.GetAddressBytes());
		}

		/// <summary>
		/// Gets the binary ip string from ip.
		/// </summary>
		/// <param name="ipAdd">The ip add.</param>
		/// <returns></returns>
		public static string GetBinaryIPStringFromIp(byte[] ipAdd)
		{
			return $"{Convert.ToString(ipAdd[0], 2).PadLeft(8, '0')}{Convert.ToString(ipAdd[1], 2).PadLeft(8, '0')}{Convert.ToString(ipAdd[2], 2).PadLeft(8, '0')}{Convert.ToString(ipAdd[3], 2).PadLeft(8, '0')}";
		}

		/// <summary>
		/// Gets the IP from binary ip string.
		/// </summary>
		/// <param name="ipBin">The ip bin.</param>
		/// <returns></returns>
		public static IPAddress GetIpFromBinaryIPString(string ipBin)
		{
			return IPAddress.Parse($"{Convert.ToInt32(ipBin.Substring(0, 8), 2)}.{Convert.ToInt32(ipBin.Substring(8, 8), 2)}.{Convert.ToInt32(ipBin.Substring(16, 8), 2)}.{Convert.ToInt32(ipBin.Substring(24, 8), 2)}");
		}

		/// <summary>
		/// Determines whether valid subnet mask.
		/// </summary>
		/// <param name="subnetmask">The subnetmask.</param>
		/// <returns></returns>
		public static bool IsValidSubnetMask(IPAddress subnetmask)
		{
			return IsValidSubnetMask(GetBinaryIPStringFromIp(subnetmask));
		}

		/// <summary>
		/// Determines whether valid subnet mask.
		/// </summary>
		/// <param name="subnetmask">The subnetmask.</param>
		/// <returns></returns>
		public static bool IsValidSubnetMask(string subnetmask)
		{
			// After the outer zeros are trimmed, any zero that is left sits between ones, so the
			// mask is not contiguous. An all-zero mask passes this check.
			return (subnetmask.Trim('0').IndexOf('0') < 0);
		}

		#endregion Static methods

		#region Methods

		/// <summary>
		/// Gets the range ips.
		/// </summary>
		/// <param name="startIp">The start ip.</param>
		/// <param name="count">The count.</param>
		/// <param name="ipsToSkipRaw">The ips to skip raw.</param>
		/// <param name="ipsServiceableRaw">The ips to serialable raw.</param>
		/// <returns></returns>
		public IEnumerable<IPAddress> GetRangeIps(IPAddress startIp = null, int count = 1, IEnumerable<IPAddress> ipsToSkipRaw = null, IEnumerable<IPAddress> ipsServiceableRaw = null, bool checkNetwork = false)
		{
			var result = new List<IPAddress>();
			var taskList = new List<Task<KeyValuePair<IPAddress, PingReply>>>();

			// A /0 or /32 mask has no host range, so an empty list is returned and nothing is
			// pinged.
			if (this.m_barMaskCIDR == 0)
			{
				return result;
			}

			int ipsCount = 32 - this.m_barMaskCIDR;

			if (ipsCount == 0)
			{
				return result;
			}

			// The host count leaves out the network and broadcast addresses. Example: /24 gives
			// 2^8 - 2 = 254.
			var maxRangeIps = Math.Pow(2, ipsCount) - 2;

			var ipsToSkip = ipsToSkipRaw == null ? new List<IPAddress>() : ipsToSkipRaw.ToList();
			var ipsServiceable = ipsServiceableRaw == null ? new List<IPAddress>() : ipsServiceableRaw.ToList();

			// Each round pings at least 10 addresses, even when count is smaller, so one block can
			// return more than count before the final Take.
			int blockSize = (int)Math.Max(Math.Min(maxRangeIps, count), 10);

			int startRange = 0;

			if (startIp != null)
			{
				string binaryStartIp = GetBinaryIPStringFromIp(startIp);

				// Only the host bits of startIp are used. Its prefix is not checked against this
				// subnet.
				startRange = Convert.ToInt32(binaryStartIp.Substring(this.m_barMaskCIDR), 2);
			}

			int maxValue = (int)Math.Pow(2, ipsCount);

			for (int currentBlock = startRange; currentBlock < startRange + maxValue && result.Count < count; currentBlock += blockSize)
			{
				taskList.Clear();

				for (int i = currentBlock; i < currentBlock + blockSize && i < startRange + maxValue; i++)
				{
					// Wrap keeps the index inside the host range, so a scan that starts high wraps
					// round to the low addresses.
					int hostNumber = i.Wrap(0, maxValue);
					string postFix = Convert.ToString(hostNumber, 2).PadLeft(ipsCount, '0');

					string binaryIP = m_barIpPrefix + postFix;

					// These suffixes look only at the last octet, so .0 and .255 are skipped even
					// when the prefix is shorter than /24.
					if (binaryIP.EndsWith("00000000") || binaryIP.EndsWith("11111111") || hostNumber == 0 || hostNumber == maxValue - 1)
					{
						continue;
					}

					IPAddress address = GetIpFromBinaryIPString(binaryIP);

					if (ipsToSkip.Contains(address))
					{
						continue;
					}

					// Addresses listed as serviceable are accepted without a ping and may add to a
					// result already past count.
					if (ipsServiceable.Contains(address))
					{
						result.Add(address);

						continue;
					}

					taskList.Add(pingAsync(address));
				}

				if(checkNetwork)
				{
					Task.WaitAll(taskList.ToArray());

					// An address counts as free only when nobody answered it: the ping timed out
					// or failed to send. Any other status drops it.
					result.AddRange(taskList.Select(t => t.Result).Where(pr => pr.Value == null || pr.Value.Status == IPStatus.TimedOut).Select(pr => pr.Key));
				}
				else
				{
					// Without checkNetwork every candidate is accepted. The pings still run, and
					// Result blocks until each one finishes.
					result.AddRange(taskList.Select(t => t.Result).Select(pr => pr.Key));
				}
			}

			// Addresses at or above startIp come first in ascending order, followed by the wrapped
			// addresses below it.
			result.Sort(delegate(IPAddress x, IPAddress y)
			{
				int cx = x.Compare(startIp);
				int cy = y.Compare(startIp);

				if (cx < 0)
				{
					if (cy < 0)
					{
						return x.Compare(y);
					}
					else
					{
						return 1;
					}
				}
				else
				{
					if (cy < 0)
					{
						return -1;
					}
					else
					{
						return x.Compare(y);
					}
				}
			});

			return result.Take(count);
		}

		/// <summary>
		/// Determines whether [is ip reachable] [the specified ip].
		/// </summary>
		/// <param name="ip">The ip.</param>
		/// <returns></returns>
		public bool IsIPReachable(IPAddress ip)
		{
			// Broadcast and loopback are always treated as reachable, whatever the subnet.
			if(ip.Equals(IPAddress.Broadcast) || ip.Equals(IPAddress.Loopback))
			{
				return true;
			}

			string ipString = GetBinaryIPStringFromIp(ip);

			// An address is reachable when its leading mask bits match the subnet prefix.
			return ipString.StartsWith(this.m_barIpPrefix);
		}

		#endregion Methods
	}
}
