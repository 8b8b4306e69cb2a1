using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using CloudMonitorGateway.Bridge;
using CloudMonitorGateway.Managers;
using DalroVio.Diagnostics.Logging;
using DalroVio.Utilities;

namespace CloudMonitorGateway
{
    /// <summary>
    /// The cloud part of the gateway: the cloud bridge, the entity models and the collectors, and
    /// the device commands that go through a device's collector.
    /// </summary>
    partial class Bootstrapper
    {
        private CloudBridge m_cloudBridge;
        private EntityCollectorsManager m_collectorsManager;
        private EntityModelsManager m_modelsManager;
        private SystemManager m_systemManager;

        partial void startCloud(PIoCServiceProvider serviceProvider)
        {
            var cloudSettings = m_settings.CloudBridge;
            m_systemManager = new SystemManager(m_settings.SystemManager);
            m_cloudBridge = new CloudBridge(m_securityManager, m_systemManager, cloudSettings.ApiRoot,
                resolvePath(cloudSettings.IoTManifestPath), resolvePath(cloudSettings.IoTIvPath), cloudSettings.MaxHistorySize);
            m_modelsManager = new EntityModelsManager(m_cloudBridge, m_settings.EntityModelsManager.UpdateInterval);
            m_collectorsManager = new EntityCollectorsManager(m_communication, m_modelsManager, m_cloudBridge,
                m_systemManager, m_deployManager, m_settings.EntityCollectorsManager);
            serviceProvider.Container.ComposeExportedValue(m_collectorsManager);

            initializeCloud(m_cloudBridge, "cloud bridge");
            initializeCloud(m_modelsManager, "entity models manager");
            m_collectorsManager.Initialize().GetAwaiter().GetResult();
            m_collectorsManager.StartCollectingData();
        }

        /// <summary>
        /// A manager that cannot start now (no manifest, no network) is logged; the gateway keeps
        /// running without it.
        /// </summary>
        private static void initializeCloud(ManagerBase manager, string name)
        {
            Task.Run(manager.Initialize).ContinueWith(t =>
                LogManager.WriteError($"The {name} could not start: {t.Exception?.GetBaseException().Message}"),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private bool tryGetCollector(string deviceId, out Managers.Collectors.BaseEntityCollector collector)
        {
            if (m_collectorsManager.TryGetCollector(deviceId, out collector))
                return true;
            Console.WriteLine($"Device '{deviceId}' not found");
            return false;
        }

        partial void blinkDevice(string deviceId, ref bool? result)
        {
            result = tryGetCollector(deviceId, out var collector) && collector.Blink();
        }

        partial void updateDeviceFirmware(string deviceId, string firmwareUrl, ref bool? result)
        {
            result = tryGetCollector(deviceId, out var collector) && collector.UpdateFirmware(firmwareUrl).GetAwaiter().GetResult();
        }

        partial void unlinkDevice(string deviceId, ref bool? result)
        {
            result = tryGetCollector(deviceId, out var collector) && m_collectorsManager.Unlink(collector);
        }
    }
}
