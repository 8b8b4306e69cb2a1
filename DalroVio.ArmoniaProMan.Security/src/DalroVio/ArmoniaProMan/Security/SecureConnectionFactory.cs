/*
 * Keeps one connection per address, creating it on the first request according to the firmware
 * update type. A single lock guards the cache, so lookup, creation and insertion cannot interleave
 * between threads. Disposing an address only drops it from the cache, and the next request builds
 * a fresh connection.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace DalroVio.ArmoniaProMan.Security;

public static class SecureConnectionFactory
{
    private static readonly Dictionary<string, SecureConnection> _cachedConnections;

    private static readonly object _lock;

    static SecureConnectionFactory()
    {
        _lock = new object();
        _cachedConnections = new Dictionary<string, SecureConnection>();
    }

    public static void DisposeConnection(string ip)
    {
        lock (_lock)
        {
            _cachedConnections.Remove(ip);
        }
    }

    [CanBeNull]
    public static SecureConnection GetSecureConnection(FirmwareUpdateType updateType, string ip)
    {
        lock (_lock)
        {
            if (_cachedConnections.TryGetValue(ip, out var value))
            {
                return value;
            }

            // Any type other than the two Flexa kinds gets no connection: null is returned and
            // nothing is cached.
            switch (updateType)
            {
                case FirmwareUpdateType.PartitionFlexa:
                case FirmwareUpdateType.FileFlexa:
                {
                    FlexaSecureConnection flexaSecureConnection = new FlexaSecureConnection(ip);
                    _cachedConnections.Add(ip, flexaSecureConnection);
                    return flexaSecureConnection;
                }
            }
        }

        return null;
    }
}
