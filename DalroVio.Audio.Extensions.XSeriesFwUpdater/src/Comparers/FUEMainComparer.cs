using System;
using System.Net;
using DalroVio.Audio.Extensions.XSeriesFwUpdater.Model;

namespace DalroVio.Audio.Extensions.XSeriesFwUpdater.Comparers
{
    /// <summary>
    /// Sorting rules of the updater's device list, one per column that the grid's comparers sort by.
    /// </summary>
    public static class FUEMainComparer
    {
        public enum FUEPropertyToCompare
        {
            IPAddress
        }

        public static int Compare(FirmwareUpdatableEntity x, FirmwareUpdatableEntity y, FUEPropertyToCompare property)
        {
            switch (property)
            {
                case FUEPropertyToCompare.IPAddress:
                    return CompareIPAddress(x.Ip, y.Ip);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Addresses compare byte by byte, so 192.168.0.9 comes before 192.168.0.10; a text that is no
        /// address compares as text, after every address.
        /// </summary>
        private static int CompareIPAddress(string x, string y)
        {
            var xIsAddress = IPAddress.TryParse(x, out var xAddress);
            var yIsAddress = IPAddress.TryParse(y, out var yAddress);
            if (!xIsAddress || !yIsAddress)
            {
                if (xIsAddress != yIsAddress)
                    return xIsAddress ? -1 : 1;
                return string.Compare(x, y, StringComparison.Ordinal);
            }

            var xBytes = xAddress.GetAddressBytes();
            var yBytes = yAddress.GetAddressBytes();
            if (xBytes.Length != yBytes.Length)
                return xBytes.Length.CompareTo(yBytes.Length);
            for (int i = 0; i < xBytes.Length; i++)
            {
                if (xBytes[i] != yBytes[i])
                    return xBytes[i].CompareTo(yBytes[i]);
            }
            return 0;
        }
    }
}
