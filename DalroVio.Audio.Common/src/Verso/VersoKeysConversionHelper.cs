using System;

namespace DalroVio.Audio.Common.Verso
{
    /// <summary>
    /// Converts between the program's value keys and a Verso's engine parameter keys. A program key is the path of
    /// a component of the Verso entity, whose container is named "vrs" (e.g. "vrs.name"); the device knows the same
    /// value by the path below that container ("name"). The sources give no other key table, so this is the whole rule.
    /// </summary>
    public static class VersoKeysConversionHelper
    {
        /// <summary>
        /// The container path of the Verso entity, followed by the path separator.
        /// </summary>
        public const string ENTITY_KEY_PREFIX = "vrs.";

        /// <summary>
        /// The device key of a program key; null for a key outside the Verso entity, which the device does not know.
        /// </summary>
        public static string ToVerso(this string armoniaKey)
        {
            if (armoniaKey == null
                || armoniaKey.Length <= ENTITY_KEY_PREFIX.Length
                || !armoniaKey.StartsWith(ENTITY_KEY_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            return armoniaKey.Substring(ENTITY_KEY_PREFIX.Length);
        }

        /// <summary>
        /// The program key of a device key; null for an empty key.
        /// </summary>
        public static string ToArmonia(this string versoKey)
        {
            if (string.IsNullOrEmpty(versoKey))
            {
                return null;
            }

            return ENTITY_KEY_PREFIX + versoKey;
        }
    }
}
