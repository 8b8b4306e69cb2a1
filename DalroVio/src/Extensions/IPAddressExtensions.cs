using System;
using System.Net;

namespace DalroVio.Extensions
{
    /// <summary>
    /// IP address helpers.
    /// </summary>
    public static class IPAddressExtensions
    {
        /// <summary>
        /// Orders addresses by family, then by their bytes compared as unsigned numbers (so
        /// 10.0.0.2 sorts before 10.0.0.10); null sorts first.
        /// </summary>
        public static int Compare(this IPAddress address, IPAddress other)
        {
            if (ReferenceEquals(address, other)) return 0;
            if (address == null) return -1;
            if (other == null) return 1;

            int result = address.AddressFamily.CompareTo(other.AddressFamily);
            if (result != 0) return result;

            byte[] a = address.GetAddressBytes();
            byte[] b = other.GetAddressBytes();
            result = a.Length.CompareTo(b.Length);
            for (int i = 0; result == 0 && i < a.Length; i++)
            {
                result = a[i].CompareTo(b[i]);
            }
            return Math.Sign(result);
        }
    }
}
