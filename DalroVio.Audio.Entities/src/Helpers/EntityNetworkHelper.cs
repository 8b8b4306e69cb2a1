using System;
using System.Diagnostics;
using System.Threading;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Extensions;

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
        /// Applies <paramref name="settings"/> to the port that carries <paramref name="protocol"/>: sends the command
        /// that <paramref name="createApplyCommand"/> builds for it, relinks to the device and waits until the device
        /// reports the requested addressing mode (and, for a static address, the requested address, mask and gateway)
        /// for that protocol. While it runs the entity reports IsApplyingNetwork, and a static address is its
        /// HypotheticalIP, where the relink looks for it. False when no command is built for the protocol.
        /// </summary>
        public static bool ApplyNetwork<TEntity>(TEntity entity, PortProtocol protocol, NetInterfaceSettings settings,
            Func<PortProtocol, NetInterfaceSettings, Command> createApplyCommand)
            where TEntity : RemoteableEntity, IProvideNetworkConfig
        {
            if (entity == null || settings == null || createApplyCommand == null)
                return false;

            var command = createApplyCommand(protocol, settings);
            if (command == null)
                return false;

            entity.IsApplyingNetwork = true;
            try
            {
                return ApplyNetwork(entity, () =>
                {
                    if (settings.AddressingConfiguration == NetworkRouting.Static)
                        entity.HypotheticalIP = settings.Ip;

                    LogManager.WriteTrace($"{entity.GetLogInfos()} NETWORK APPLY: Sending network set command for {protocol}");
                    entity.InvokeCommandSynchronous(command, out var operation);
                    LogManager.WriteTrace(operation.HasReportRejectOrNull(out var reason)
                        ? $"{entity.GetLogInfos()} NETWORK APPLY: Network set failed with reason '{reason}', checking params anyway"
                        : $"{entity.GetLogInfos()} NETWORK APPLY: Network set success");

                    // A new address or addressing mode can make the existing link unusable.
                    EntityRelinkHelper.RelinkEntity(entity);

                    return WaitInitAndValidateNetworkSettings(entity, () =>
                        entity.AvailablePortProtocols.TryGetValue(protocol, out var features) &&
                        features.CurrentSettings.AddressingConfiguration == settings.AddressingConfiguration &&
                        (settings.AddressingConfiguration != NetworkRouting.Static ||
                         Equals(features.CurrentSettings.Ip, settings.Ip) &&
                         Equals(features.CurrentSettings.SubnetMask, settings.SubnetMask) &&
                         Equals(features.CurrentSettings.Gateway, settings.Gateway)));
                });
            }
            finally
            {
                entity.HypotheticalIP = null;
                entity.IsApplyingNetwork = false;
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
