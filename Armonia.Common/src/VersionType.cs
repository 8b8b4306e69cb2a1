/*
 * Enumerates release kinds, each bound to a fixed integer code.
 */
namespace Armonia.Common
{
    public enum VersionType
    {
        /// <summary>
        /// The explicit values make an int cast give exactly 0, 1 or 2.
        /// </summary>
        Official = 0, Beta = 1, RC = 2,
    }
}
