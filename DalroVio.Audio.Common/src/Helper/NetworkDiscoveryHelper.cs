/*
 * Holds discovery options for the whole process in one lazily created instance. Until the options
 * are set they read as None, and only one assignment is allowed.
 */
using System;

namespace DalroVio.Audio.Common.Helper
{
    public class NetworkDiscoveryHelper
    {
        static NetworkDiscoveryHelper m_istance;
        DiscoveryOptions? m_discoveryOptions;

        public DiscoveryOptions Options
        {
            get
            {
                return m_discoveryOptions ?? DiscoveryOptions.None;
            }
            set
            {
                // Any second assignment throws, even with the same value; assigning None still
                // counts as the one allowed assignment.
                if (m_discoveryOptions != null)
                    throw new AccessViolationException("Discovery options can only be setted once");
                m_discoveryOptions = value;
            }
        }

        public static NetworkDiscoveryHelper Istance
        {
            get
            {
                return m_istance ?? (m_istance = new NetworkDiscoveryHelper());
            }
        }

        NetworkDiscoveryHelper() { }

        /// <summary>
        /// True only when the IgnoreVendorString bit is set on the shared instance.
        /// </summary>
        public static bool ShouldIgnoreVendorString() => Istance.Options.HasFlag(DiscoveryOptions.IgnoreVendorString);

        [Flags]
        public enum DiscoveryOptions
        {
            None = 0,
            IgnoreVendorString = 1 << 0
        }

    }
}
