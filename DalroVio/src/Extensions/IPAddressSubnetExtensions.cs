using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Whether an address lies in the subnet of one of this computer's IPv4 interface addresses.
    /// </summary>
    public static class IPAddressSubnetExtensions
    {
        /// <summary>
        /// Each interface address is compared with its own mask.
        /// </summary>
        public static bool CheckSubnet(this IPAddress address)
        {
            return CheckSubnet(address, null);
        }

        /// <summary>
        /// Each interface address is compared using mask (the interface's own mask when mask is
        /// null).
        /// </summary>
        public static bool CheckSubnet(this IPAddress address, IPAddress mask)
        {
            if (address == null || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }

            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    foreach (UnicastIPAddressInformation info in nic.GetIPProperties().UnicastAddresses)
                    {
                        if (info.Address.AddressFamily == AddressFamily.InterNetwork &&
                            IsInSameSubnet(address, info.Address, mask ?? info.IPv4Mask))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (NetworkInformationException)
            {
            }

            return false;
        }

        public static bool IsInSameSubnet(IPAddress first, IPAddress second, IPAddress mask)
        {
            if (first == null || second == null || mask == null)
            {
                return false;
            }

            byte[] a = first.GetAddressBytes();
            byte[] b = second.GetAddressBytes();
            byte[] m = mask.GetAddressBytes();
            if (a.Length != b.Length || a.Length != m.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                if ((a[i] & m[i]) != (b[i] & m[i]))
                {
                    return false;
                }
            }

            return true;
        }
    
        /// <summary>
        /// The broadcast address of the subnet the address lies in: its network bits kept, every
        /// host bit of the mask set.
        /// </summary>
        public static IPAddress GetSubnetBroadcast(this IPAddress address, IPAddress mask)
        {
            byte[] a = address.GetAddressBytes();
            byte[] m = mask.GetAddressBytes();
            if (a.Length != m.Length)
            {
                throw new ArgumentException("The address and the mask must be of the same family.", nameof(mask));
            }

            var broadcast = new byte[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                broadcast[i] = (byte)(a[i] | ~m[i]);
            }

            return new IPAddress(broadcast);
        }
}
}
