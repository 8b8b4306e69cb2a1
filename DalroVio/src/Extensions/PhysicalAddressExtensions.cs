using System.Net.NetworkInformation;

namespace DalroVio.Extensions
{
    /// <summary>
    /// Arithmetic treats the address bytes as one unsigned number, so the first byte is the most
    /// significant; the byte helpers are called but not shown here.
    /// </summary>
    public static class PhysicalAddressExtensions
    {

        #region Mac Addresses aritmethic

        /// <summary>
        /// Compares two mac addresses.
        /// </summary>
        /// <param name="address">The first mac address.</param>
        /// <param name="other">The mac address to compare.</param>
        /// <returns>
        /// d-1 = current address is less than the mac address to compare; <br />
        /// d = address and the mac address to compare are equal; <br />
        /// d+1 = current address is greater than tha mac address to compare.
        /// </returns>
        public static int Compare(this PhysicalAddress address, PhysicalAddress other)
        {
            // GetAddressBytes returns a copy, so the helpers can change these arrays without
            // touching either address.
            var current = address.GetAddressBytes();
            var toCompare = other.GetAddressBytes();
            return current.Compare(toCompare);
        }

        /// <summary>
        /// Get the next mac address.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <returns>The next avaibble mac address.</returns>
        public static PhysicalAddress Next(this PhysicalAddress current)
        {
            return current.Sum(1);
        }

        /// <summary>
        /// Get a range of mac addresses starting by current address.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <param name="count">The number of addresses.</param>
        /// <returns>List of new calculated mac addresses.</returns>
        public static IEnumerable<PhysicalAddress> Next(this PhysicalAddress current, int count)
        {
            // Counting starts at 1, so the current address is left out; a count of zero or less
            // yields nothing.
            for (var i = 1U; i <= count; i++)
            {
                // Each step adds i to the original address rather than to the previous result, so
                // the yielded addresses are current+1, current+2, and so on.
                yield return current.Sum(i);
            }
        }

        /// <summary>
        /// Get previous mac address.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <returns>The previous avaibble mac address.</returns>
        public static PhysicalAddress Previous(this PhysicalAddress current)
        {
            return current.Subtract(1);
        }

        /// <summary>
        /// Get a range of mac addresses starting by current address excluded.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <param name="count">The number of addresses.</param>
        /// <returns>List of new calculated mac addresses.</returns>
        public static IEnumerable<PhysicalAddress> Previous(this PhysicalAddress current, int count)
        {
            // Same rule as Next: the current address is left out and counting goes downward from
            // it.
            for (var i = 1U; i <= count; i++)
            {
                yield return current.Subtract(i);
            }
        }

        /// <summary>
        /// Get the range of mac addresses from current to last address.
        /// </summary>
        /// <param name="current">The first mac address.</param>
        /// <param name="lastAddress">The last mac address.</param>
        /// <returns>List of new calculated mac addresses from first mac address to last mac address.</returns>
        public static IEnumerable<PhysicalAddress> Range(this PhysicalAddress current, PhysicalAddress lastAddress)
        {
            var endBytes = lastAddress.GetAddressBytes();
            // If current is greater than lastAddress, nothing is yielded. Each step builds a fresh
            // array, so the arrays already yielded are never changed afterwards.
            for (var i = current.GetAddressBytes(); i.Compare(endBytes) <= 0; i = i.SumWithWrapAroundAsNew(1))
            {
                // Both ends are included, so AA-..-01 to AA-..-03 yields three addresses.
                yield return new(i);
                if (i.Compare(endBytes) == 0)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Removes a value from a mac address.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <param name="toSubtract">The value to subtract.</param>
        /// <returns>A new calculated mac address.</returns>
        public static PhysicalAddress Subtract(this PhysicalAddress current, uint toSubtract)
        {
            var bytes = current.GetAddressBytes();
            // Changes the copied bytes in place; it wraps below zero, so subtracting 1 from an
            // all-zero address wraps around.
            bytes.SubtractWithWrapAround(toSubtract);

            return new (bytes);
        }

        /// <summary>
        /// Adds a value to a mac address.
        /// </summary>
        /// <param name="current">The current mac address.</param>
        /// <param name="toSum">The value to add.</param>
        /// <returns>A new calculated mac address.</returns>
        public static PhysicalAddress Sum(this PhysicalAddress current, uint toSum)
        {
            var bytes = current.GetAddressBytes();
            // Changes the copied bytes in place and wraps on overflow, so Next can return an
            // address lower than current.
            bytes.SumWithWrapAround(toSum);

            return new(bytes);
        }

        #endregion

    }
}
