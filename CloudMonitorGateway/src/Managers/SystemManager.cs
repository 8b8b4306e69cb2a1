using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using CloudMonitorGateway.Model.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using static CloudMonitorGateway.Model.AppSettings;

namespace CloudMonitorGateway.Managers
{
    /// <summary>
    /// The gateway's client of its local system service (the host it runs on): its own device
    /// info and faults, network data, project, cloud connection status, telemetry and metrics
    /// periods, and the commands the cloud sends to the gateway itself. The service's API is not
    /// given by the sources: each route is named after the method that calls it, under
    /// SystemHttpUri ("system/..."), UpdateServerUri ("update") and WebrtcSignalingUri ("offer").
    /// </summary>
    public class SystemManager
    {
        private readonly HttpClient m_client;
        private readonly SystemManagerSettings m_settings;
        private bool m_cloudConnected;
        private bool m_lastCloudCommandFailed;
        private string m_uniqueId;

        public SystemManager(SystemManagerSettings settings)
        {
            m_settings = settings;
            m_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        }

        /// <summary>
        /// Raised with the new period in seconds once the service has taken it.
        /// </summary>
        public event EventHandler<int> TelemetryPeriodChanged;

        private static Uri route(string root, string path) => new Uri(new Uri(root.EndsWith('/') ? root : root + "/"), path);

        private Uri systemRoute(string name) => route(m_settings.SystemHttpUri, "system/" + name);

        /// <summary>
        /// Null when the service cannot be reached or answers an error.
        /// </summary>
        private async Task<JObject> getAsync(Uri uri)
        {
            try
            {
                using var response = await m_client.GetAsync(uri).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    LogManager.WriteError($"System service answered {(int)response.StatusCode} to GET {uri}");
                    return null;
                }

                return JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException)
            {
                e.LogAsError($"System service GET {uri} failed");
                return null;
            }
        }

        /// <summary>
        /// The reply's body (may be empty) or null when the request failed.
        /// </summary>
        private async Task<string> postAsync(Uri uri, object body)
        {
            try
            {
                using var content = new StringContent(JsonConvert.SerializeObject(body ?? new object()), Encoding.UTF8, "application/json");
                using var response = await m_client.PostAsync(uri, content).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    LogManager.WriteError($"System service answered {(int)response.StatusCode} to POST {uri}");
                    return null;
                }

                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
            {
                e.LogAsError($"System service POST {uri} failed");
                return null;
            }
        }

        private JObject get(string name) => getAsync(systemRoute(name)).GetAwaiter().GetResult();

        public async Task<bool> Blink() => await postAsync(systemRoute("blink"), null) != null;

        /// <summary>
        /// Adds the gateway's own PoE, power redundancy and USB-C state; the fields stay as they
        /// are when the service cannot be reached.
        /// </summary>
        public void FillGatewayUpdateData(GatewayUpdateData data)
        {
            var state = get("gatewayupdatedata");
            if (state == null)
                return;
            data.PoE = state.Value<int?>(nameof(GatewayUpdateData.PoE)) ?? data.PoE;
            data.PowerRedundancyWarning = state.Value<int?>(nameof(GatewayUpdateData.PowerRedundancyWarning)) ?? data.PowerRedundancyWarning;
            data.UsbC = state.Value<int?>(nameof(GatewayUpdateData.UsbC)) ?? data.UsbC;
        }

        /// <summary>
        /// The gateway's own status as last set by the cloud bridge (it is also handed to the
        /// service).
        /// </summary>
        public bool GetCloudConnectionStatus() => m_cloudConnected;

        public Task<int> GetMetricsPeriod() => getPeriod("metricsperiod");

        /// <summary>
        /// The gateway's faults, with the last cloud command's outcome; empty faults when the
        /// service cannot be reached.
        /// </summary>
        public DeviceFaultsData GetMyDeviceFaultsData()
        {
            var faults = get("devicefaults")?.ToObject<DeviceFaultsData>() ?? new DeviceFaultsData();
            faults.LastCommandFailed = m_lastCloudCommandFailed;
            faults.UpdateCrc();
            return faults;
        }

        /// <summary>
        /// Null when the service cannot be reached.
        /// </summary>
        public DeviceInfoData GetMyDeviceInfoData()
        {
            var info = get("deviceinfo");
            if (info == null)
                return null;

            var data = new DeviceInfoData(info.Value<string>(nameof(DeviceInfoData.UniqueId)), info.Value<string>(nameof(DeviceInfoData.Serial)), info.Value<string>(nameof(DeviceInfoData.ModelId)))
            {
                Name = info.Value<string>(nameof(DeviceInfoData.Name)),
                FirmwareVersion = info.Value<string>(nameof(DeviceInfoData.FirmwareVersion)),
                ProjectId = info.Value<string>(nameof(DeviceInfoData.ProjectId)),
                PoEType = info.Value<int?>(nameof(DeviceInfoData.PoEType)) ?? 0,
                Standby = info.Value<bool?>(nameof(DeviceInfoData.Standby)) ?? false,
                EasySwapId = info.Value<string>(nameof(DeviceInfoData.EasySwapId)),
                TimeStamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            m_uniqueId = data.UniqueId ?? m_uniqueId;
            return data;
        }

        /// <summary>
        /// Nulls when the service cannot be reached.
        /// </summary>
        public (string ip, string mac, string gw) GetNetworkData()
        {
            var network = get("networkdata");
            return (network?.Value<string>("Ip"), network?.Value<string>("Mac"), network?.Value<string>("Gw"));
        }

        private async Task<int> getPeriod(string name)
        {
            var period = await getAsync(systemRoute(name)).ConfigureAwait(false);
            return period?.Value<int?>("Period") ?? 0;
        }

        public string GetProjectId() => get("projectid")?.Value<string>("ProjectId");

        public Task<int> GetTelemetryPeriod() => getPeriod("telemetryperiod");

        /// <summary>
        /// The id does not change while the gateway runs: it is read once from the device info.
        /// </summary>
        public string GetUniqueId()
        {
            if (m_uniqueId == null)
                GetMyDeviceInfoData();
            return m_uniqueId;
        }

        public void OnCloudCommandFailed() => setCloudCommandResult(true);

        public void OnCloudCommandSucceeded() => setCloudCommandResult(false);

        private void setCloudCommandResult(bool failed)
        {
            m_lastCloudCommandFailed = failed;
            postAsync(systemRoute(failed ? "commandfailed" : "commandsucceeded"), null).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Hands the cloud's WebRTC offer to the signaling service; its answer (the description
        /// sent back to the cloud), or null when it fails.
        /// </summary>
        public async Task<string> SendWebrtcOffer(string description, IceServerData[] iceServers)
        {
            var answer = await postAsync(route(m_settings.WebrtcSignalingUri, "offer"), new { Description = description, IceServers = iceServers }).ConfigureAwait(false);
            return string.IsNullOrEmpty(answer) ? null : answer;
        }

        public async Task SetCloudConnectionStatus(bool connected)
        {
            m_cloudConnected = connected;
            await postAsync(systemRoute("cloudconnectionstatus"), new { Connected = connected }).ConfigureAwait(false);
        }

        public async Task<bool> SetMetricsPeriod(int period) => await postAsync(systemRoute("metricsperiod"), new { Period = period }).ConfigureAwait(false) != null;

        public async Task<bool> SetPowerRedundancyWarningEnable(int enable) => await postAsync(systemRoute("powerredundancywarningenable"), new { Enable = enable }).ConfigureAwait(false) != null;

        public async Task<bool> SetTelemetryPeriod(int period)
        {
            if (await postAsync(systemRoute("telemetryperiod"), new { Period = period }).ConfigureAwait(false) == null)
                return false;
            TelemetryPeriodChanged?.Invoke(this, period);
            return true;
        }

        public async Task<bool> Unlink() => await postAsync(systemRoute("unlink"), null).ConfigureAwait(false) != null;

        /// <summary>
        /// The update server downloads the firmware from the url and updates the gateway.
        /// </summary>
        public async Task<bool> UpdateFirmware(string firmware) => await postAsync(route(m_settings.UpdateServerUri, "update"), new { Firmware = firmware }).ConfigureAwait(false) != null;
    }
}
