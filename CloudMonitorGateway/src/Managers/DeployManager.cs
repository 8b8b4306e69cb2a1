/*
 * Loads a JSON list of deployed devices into memory, answers whether a remote entity is one of
 * them, and removes one from both the list and the file. OnInitialize reads the file at
 * m_deployFilePath, if it exists, and appends each device to MonitoredDevices. A missing file or
 * an empty device list only logs a warning. IsMonitored and RemoveFromDeployed work on
 * MonitoredDevices, so they see no devices until OnInitialize has filled it. RemoveFromDeployed
 * edits the file as raw JSON and then drops the device from the list.
 */
using CloudMonitorGateway.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CloudMonitorGateway.Managers
{
    public class DeployManager : ManagerBase
    {
        /// <summary>
        /// The file may be absent; every method here checks for it before reading.
        /// </summary>
        private readonly string m_deployFilePath;

        /// <summary>
        /// Filled only by OnInitialize and shrunk only by RemoveFromDeployed; callers get the live,
        /// mutable list.
        /// </summary>
        public List<DeployedDevice> MonitoredDevices { get; }

        public DeployManager(string deployFilePath)
        {
            m_deployFilePath = deployFilePath;
            MonitoredDevices = new();
        }

        protected override async Task OnInitialize()
        {
            if (File.Exists(m_deployFilePath))
            {
                var deployContent = await File.ReadAllTextAsync(m_deployFilePath);

                // Devices is get-only but pre-created, so Newtonsoft fills that existing list;
                // deserializing the literal null gives a null deploy, which the next check
                // handles.
                var deploy = JsonConvert.DeserializeObject<deployFile>(deployContent);

                // A null result, a null list and an empty list all reach the warning branch.
                if (deploy?.Devices is { Count: > 0 } devices)
                {
                    foreach (var device in devices)
                    {
                        LogManager.WriteTrace($"Monitoring device {device.UniqueId}");
                        MonitoredDevices.Add(device);
                    }
                }
                else
                {
                    LogManager.WriteWarning($"No device found in deployed file!");
                }
            }
            else
            {
                LogManager.WriteWarning($"Nothing deployed!");
            }
        }

        /// <summary>
        /// Returns on the first match, checking UniqueId first and then the EasySwap rule, device
        /// by device.
        /// </summary>
        public bool IsMonitored(RemoteEntity entity)
        {
            foreach (var deployedDevice in MonitoredDevices)
            {
                if (deployedDevice.UniqueId == entity.UniqueId)
                {
                    return true;
                }

                //For easyswap...
                if (entity.EasySwapId == deployedDevice.EasySwapId && 
                    !string.IsNullOrWhiteSpace(entity.EasySwapId) && 
                    entity.ModelId == deployedDevice.ModelId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the entity was not monitored or was removed; returns false only when
        /// the file exists but has no "devices" property, and then the in-memory list is left
        /// unchanged.
        /// </summary>
        public bool RemoveFromDeployed(RemoteEntity entity)
        {
            var matchingDevice = MonitoredDevices.FirstOrDefault(x => x.UniqueId == entity.UniqueId);

            if (matchingDevice == null)
            {
                return true;
            }

            if (File.Exists(m_deployFilePath))
            {
                var deployContent = File.ReadAllText(m_deployFilePath);

                // Parsing into a JObject and writing it back keeps the file's other properties.
                var obj = JObject.Parse(deployContent);

                if (!obj.TryGetValue("devices", StringComparison.OrdinalIgnoreCase, out var devices))
                {
                    return false;
                }

                var modified = false;

                // ToList takes a snapshot because device.Remove() changes the collection being
                // walked.
                foreach (var device in devices.Children<JObject>().ToList())
                {
                    // The id is rebuilt from modelId and serial with DeployedDevice.GetUniqueId.
                    // Entries that lack either field, or whose values are null, are skipped. The
                    // break means only the first matching entry is removed.
                    if (device.TryGetValue("modelId", StringComparison.OrdinalIgnoreCase, out var modelId) &&
                        device.TryGetValue("serial", StringComparison.OrdinalIgnoreCase, out var serial) &&
                        modelId.Value<string>() is { } mid &&
                        serial.Value<string>() is { } ser &&
                        DeployedDevice.GetUniqueId(mid, ser) == matchingDevice.UniqueId)
                    {
                        device.Remove();
                        modified = true;

                        break;
                    }
                }

                if (modified)
                {
                    // JObject.ToString() writes indented JSON, so the file's original layout may
                    // change.
                    File.WriteAllText(m_deployFilePath, obj.ToString());
                }
            }
            // Runs even when the file is missing or holds no matching entry, so the device always
            // leaves the in-memory list.
            MonitoredDevices.Remove(matchingDevice);

            return true;
        }

        /// <summary>
        /// Holder used only for deserialization; Newtonsoft matches the JSON "devices" key to
        /// Devices regardless of case.
        /// </summary>
        private class deployFile
        {
            public List<DeployedDevice> Devices { get; } = new();
        }
    }
}
