/*
 * Extension methods that convert between the NetworkMode and NetworkRouting enums. Dhcp maps to
 * Dhcp and Static maps to Static in both directions; any other value throws
 * IndexOutOfRangeException.
 */
using DalroVio.Network.Abstraction;
using System;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP
{
    public static class Utilities
    {

        public static NetworkRouting ToNetworkRouting(this NetworkMode mode)
        {
            switch (mode)
            {
                case NetworkMode.Dhcp:
                    return NetworkRouting.Dhcp;
                case NetworkMode.Static:
                    return NetworkRouting.Static;
                // Values outside the two named members, such as a cast integer, end up here.
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        public static NetworkMode ToNetworkMode(this NetworkRouting mode)
        {
            switch (mode)
            {
                case NetworkRouting.Dhcp:
                    return NetworkMode.Dhcp;
                case NetworkRouting.Static:
                    return NetworkMode.Static;
                // Same rule in the reverse direction: only Dhcp and Static convert.
                default:
                    throw new IndexOutOfRangeException();
            }
        }

    }
}
