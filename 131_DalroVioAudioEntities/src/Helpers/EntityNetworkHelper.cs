using System;
using System.Diagnostics;
using System.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Entities.Helpers
{
    /// <summary>
    /// Applying a network configuration to a device: the apply step runs guarded (a failure is
    /// logged and reported as false), and the result is confirmed by polling the device until it
    /// is linked, initialized and reports the requested settings.
    /// </summary>
    public static class EntityNetworkHelper
    {
        public const int DEFAULT_VALIDATION_TIMEOUT_MS = 60000;
        public const int DEFAULT_VALIDATION_INTERVAL_MS = 500;

        /// <summary>
        /// Runs <paramref name="applyNetwork"/>; its result, or false when it throws.
        /// </summary>
        public static bool ApplyNetwork(IRemoteableEntity entity, Func<bool> applyNetwork)
        {
            if (entity == null || applyNetwork == null)
                return false;

            try
            {
                return applyNetwork();
            }
            catch (Exception ex)
            {
                LogManager.WriteError($"{entity.GetLogInfos()} NETWORK APPLY: failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Waits until the entity is linked, not initializing and <paramref name="validate"/> holds,
        /// checking every <paramref name="intervalMs"/> ms for at most <paramref name="timeoutMs"/> ms.
        /// </summary>
        public static bool WaitInitAndValidateNetworkSettings(IRemoteableEntity entity, Func<bool> validate,
            int timeoutMs = DEFAULT_VALIDATION_TIMEOUT_MS, int intervalMs = DEFAULT_VALIDATION_INTERVAL_MS)
        {
            if (entity == null || validate == null)
                return false;

            var watch = Stopwatch.StartNew();
            do
            {
                if (entity.IsLinkActive && !entity.IsInitializing && validate())
                    return true;

                Thread.Sleep(Math.Max(1, intervalMs));
            }
            while (watch.ElapsedMilliseconds < timeoutMs);

            LogManager.WriteWarning($"{entity.GetLogInfos()} NETWORK APPLY: settings not confirmed within {timeoutMs} ms");
            return false;
        }
    }
}
