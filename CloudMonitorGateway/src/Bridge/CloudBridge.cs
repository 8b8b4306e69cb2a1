/*
 * Connects this gateway to Azure IoT Hub and carries data in both directions. OnInitialize checks
 * a signed manifest against the board's hardware id and decrypts the device keys. When no hub
 * address is stored, it provisions through the Device Provisioning Service, then creates an MQTT
 * DeviceClient, starts the cloud-to-device receiver and registers the direct method handlers.
 * Connection status callbacks drive IsConnected, and each change to connected starts handler
 * registration, the receiver and a replay of offline history. SendEntityData and SendMetricsData
 * queue messages that background drains send; telemetry that can't be sent is written to
 * size-capped JSON Lines files and later replayed as one recovered-faults message.
 */
using CloudMonitorGateway.Managers;
using CloudMonitorGateway.Managers.Collectors;
using CloudMonitorGateway.Model;
using CloudMonitorGateway.Model.CloudBridge;
using CloudMonitorGateway.Model.Data;
using CloudMonitorGateway.Model.Messages;
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Provisioning.Client;
using Microsoft.Azure.Devices.Provisioning.Client.Transport;
using Microsoft.Azure.Devices.Shared;
using Newtonsoft.Json;
using DalroVio;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CloudMonitorGateway.Bridge
{
    // Check https://docs.microsoft.com/it-it/azure/iot-hub/iot-hub-devguide-direct-methods
    public class CloudBridge : ManagerBase
    {
        /// <summary>
        /// Shape of the file that stores the hub address. Newtonsoft fills the read-only property
        /// through the constructor parameter, matched to the JSON property name without regard to
        /// case, so renaming the parameter stops the value from being read back.
        /// </summary>
        protected class IoTConnectionInfos
        {
            public string IoTHubUri { get; }

            public IoTConnectionInfos(string ioTHubUri)
            {
                IoTHubUri = ioTHubUri;
            }
        }

        /// <summary>
        /// Contents of the signed manifest read in OnInitialize. Primary and Secondary hold base64
        /// key text that is decrypted with the iv file, and HardwareId must match the board serial.
        /// DeviceId and IdScope are used for provisioning and the hub connection; Version is not
        /// read by this class. Like IoTConnectionInfos, it is filled through its constructor
        /// parameters.
        /// </summary>
        protected class Manifest
        {
            public string DeviceId { get; }

            public string IdScope { get; }

            public string Primary { get; }

            public string Secondary { get; }

            public int Version { get; }

            public string HardwareId { get; }

            public Manifest(string deviceId, string idScope, string primary, string secondary, int version, string hardwareId)
            {
                DeviceId = deviceId;
                IdScope = idScope;
                Primary = primary;
                Secondary = secondary;
                Version = version;
                HardwareId = hardwareId;
            }
        }

        /// <summary>
        /// Common part of the direct method payloads. DeviceId selects the target: this gateway
        /// when it equals SystemManager's unique id, otherwise a monitored device looked up through
        /// EntityCollectorsManager. These positional records are filled by Newtonsoft through their
        /// primary constructors, so a missing JSON property leaves the default value (null, 0 or
        /// false) instead of failing.
        /// </summary>
        private abstract record deviceCommand(string DeviceId, string ProjectId);

        private record blinkDeviceCommand(string DeviceId, string ProjectId) : deviceCommand(DeviceId, ProjectId);

        /// <summary>
        /// The setGWInfo handler passes Interval to SystemManager.SetTelemetryPeriod without
        /// looking at DeviceId.
        /// </summary>
        private record setGwInfoDeviceCommand(string DeviceId, string ProjectId, int Interval) : deviceCommand(DeviceId, ProjectId);

        private record fwUpdateDeviceCommand(string DeviceId, string ProjectId, string Firmware) : deviceCommand(DeviceId, ProjectId);

        private record unlinkDeviceCommand(string DeviceId, string ProjectId) : deviceCommand(DeviceId, ProjectId);

        /// <summary>
        /// IsOn is sent to SystemManager as 1 or 0.
        /// </summary>
        private record setPowerRedundancyCommand(string DeviceId, string ProjectId, bool IsOn) : deviceCommand(DeviceId, ProjectId);

        /// <summary>
        /// Has no DeviceId, so setTelemetryInfo always targets the gateway; its Interval goes to
        /// SetMetricsPeriod, not to the telemetry period.
        /// </summary>
        private record setTelemetryInfoCommand(int Interval);

        /// <summary>
        /// Fields are forwarded unchanged to the collector's ApplySpeakerPreset; HizTransformer may
        /// be null.
        /// </summary>
        private record applySpeakerPresetCommand(string DeviceId, string ProjectId, string Url, int SpeakerIdx, double? HizTransformer, string[] Meqs) : deviceCommand(DeviceId, ProjectId);

        /// <summary>
        /// Shared by sendLogs and readDiagnostic: the collector receives Url, Headers and Timeout
        /// unchanged.
        /// </summary>
        private record sendDataToUrlCommand(string DeviceId, string ProjectId, Dictionary<string, string> Headers, int Timeout, string Url) : deviceCommand(DeviceId, ProjectId);


        /// <summary>
        /// Description and IceServers are forwarded to SystemManager.SendWebrtcOffer, whose answer
        /// string becomes the response payload.
        /// </summary>
        private record webrtcOfferCommand(string DeviceId, string ProjectId, string Description, IceServerData[] IceServers) : deviceCommand(DeviceId, ProjectId);

        /// <summary>
        /// One JSON line of a history file: the device info, which carries its id and timestamp,
        /// plus the fault values at that moment.
        /// </summary>
        private record historyElement(DeviceInfoData Info, DeviceFaultsData Faults);

        /// <summary>
        /// The registration wait polls once per step for this many steps, so 60 × 1000 ms gives
        /// about 60 s before tryRegisterTelemetryGateway gives up.
        /// </summary>
        private const int CLOUDGATEWAY_REGISTRATION_PERIOD_STEPS = 60;
        private const int CLOUDGATEWAY_REGISTRATION_STEP_MILLISECS = 1000;
        private const int CLOUDGATEWAY_REGISTRATION_TIMEOUT_MILLISECS = 60000;
        /// <summary>
        /// Global host of the Device Provisioning Service, used only for first-time registration.
        /// </summary>
        private const string GLOBAL_ENDPOINT = "global.azure-devices-provisioning.net";
        /// <summary>
        /// Empty marker file kept inside the history folder. Its presence means rotation deleted
        /// older history, and replay reports it as DataLoss. Its name has no .jsonl extension, so
        /// it is never counted or replayed as history.
        /// </summary>
        private const string HISTORY_DATA_LOSS_FILENAME = "data_loss";
        private const string HISTORY_DIR_NAME = "History";
        private const string HISTORY_FILE_EXTENSION = ".jsonl";
        /// <summary>
        /// Created by the acceptGateway handler. Its presence, checked at construction and while
        /// registering, means the cloud has accepted this gateway, so acceptance survives restarts.
        /// </summary>
        private const string TELEMETRY_MARKER_FILENAME = "cloud_device_registered";

        /// <summary>
        /// Status codes returned to the cloud caller with each direct method response.
        /// </summary>
        private const int RPC_SUCCESS = 200; //RPC success for cloud
        private const int RPC_FORBIDDEN = 400;
        private const int RPC_NOT_ACCEPTABLE = 406;
        private const int RPC_BAD_REQUEST = 400;
        private const int RPC_GONE = 410;
        private const int RPC_FAILED = 500;

        /// <summary>
        /// Shared "{}" body for every direct method response except a successful webrtcOffer.
        /// </summary>
        private static readonly byte[] m_emptyJson = Encoding.UTF8.GetBytes("{}");

        /// <summary>
        /// Set while the cloud-to-device receive loop runs, so receiveC2dAsync starts at most one
        /// loop.
        /// </summary>
        private readonly ThreadSafe<bool> m_isReceivingC2d = new(false);
        /// <summary>
        /// Set while registerDirectMethods is registering, so a second call can't register at the
        /// same time.
        /// </summary>
        private readonly ThreadSafe<bool> m_methodsRegistering = new(false);
        /// <summary>
        /// Gateway telemetry waiting for dequeue; entries that fail to send move to history on
        /// disk.
        /// </summary>
        private readonly ThreadSafeQueue<GwUpdateMessage> m_telemetriesQueue = new();
        /// <summary>
        /// Metrics waiting for sendAmpMetricsMessages; entries that fail to send are dropped.
        /// </summary>
        private readonly ThreadSafeQueue<AmpMetricsMessage> m_metricsQueue = new();

        private const string IOT_CONNECTION_FILENAME = "IoTConnection.json";

        private readonly string m_connectionInfoPath;
        private readonly string m_historyDataLossFile;
        private readonly string m_historyPath;
        private readonly HttpClient m_httpClient;
        private readonly string m_ivFilePath;
        private readonly string m_manifestPath;
        /// <summary>
        /// Byte budget for the history folder, enforced by the rotation in addToHistory.
        /// </summary>
        private readonly long m_maxHistorySize;
        private readonly SecurityManager m_securityManager;
        private readonly SystemManager m_systemManager;
        private readonly string m_telemetryMarkerFile;
        /// <summary>
        /// Null until OnInitialize creates it. Readers copy it to a local first and return early
        /// when it is null.
        /// </summary>
        private DeviceClient? m_deviceClient;
        /// <summary>
        /// Location data fetched by updateGeoData and copied into every metrics message; it stays
        /// null while the lookup fails.
        /// </summary>
        private GeoData? m_geoData;
        /// <summary>
        /// Backing field of IsConnected. Change it only through the setter, so that each transition
        /// triggers its side effects.
        /// </summary>
        private bool m_isConnected;
        /// <summary>
        /// Set once all handlers are registered and reset to false on failure, so OnConnected
        /// retries.
        /// </summary>
        private bool m_methodsRegistered;
        /// <summary>
        /// Starts from the marker file and becomes true after a successful registration handshake
        /// in SendEntityData.
        /// </summary>
        private bool m_telemetryRegistered;

        /// <summary>
        /// Stores collaborators and paths only; no connection is made until OnInitialize.
        /// m_telemetryRegistered is taken from the marker file here, so a gateway accepted before a
        /// restart skips the handshake.
        /// </summary>
        internal CloudBridge(SecurityManager securityManager,
                             SystemManager systemManager,
                             string apiRoot,
                             string manifestFilePath,
                             string ivFilePath,
                             long maxHistorySize)
        {
            m_securityManager = securityManager;
            m_systemManager = systemManager;
            m_manifestPath = manifestFilePath;
            m_ivFilePath = ivFilePath;
            m_maxHistorySize = maxHistorySize;

            // Every persistent file (the marker, the hub address and the history) lives under the
            // application data folder resolved from PIoC.
            var appDataPath = PIoC.Get<string>("ApplicationData");
            m_telemetryMarkerFile = Path.Combine(appDataPath, TELEMETRY_MARKER_FILENAME);
            m_telemetryRegistered = File.Exists(m_telemetryMarkerFile);

            m_connectionInfoPath = Path.Combine(appDataPath, IOT_CONNECTION_FILENAME);

            m_historyPath = Path.Combine(appDataPath, HISTORY_DIR_NAME);
            // The history folder is created up front so addToHistory and readAndSendHistory can
            // enumerate it without checking first.
            DalroVio.IO.Directory.Ensure(m_historyPath);

            m_historyDataLossFile = Path.Combine(m_historyPath, HISTORY_DATA_LOSS_FILENAME);

            // apiRoot is the base for relative requests in GetFamilyModelsInfo. updateGeoData uses
            // an absolute address, which HttpClient sends without applying the base.
            m_httpClient = new()
            {
                BaseAddress = new(apiRoot)
            };
        }

        /// <summary>
        /// Saves one undeliverable telemetry message as a new JSON Lines file with one line per
        /// device, then trims the folder. A device whose serialization throws is logged and left
        /// out while the rest are saved; a message with no devices produces an empty file.
        /// readAndSendHistory orders these files by creation time, not by name.
        /// </summary>
        private void addToHistory(GwUpdateMessage telemetry)
        {
            StringBuilder jsonLinesBuilder = new();
            foreach (var data in telemetry.Devices)
            {
                try
                {
                    jsonLinesBuilder.AppendLine(JsonConvert.SerializeObject(new historyElement(data.Info, data.Faults)));
                }
                catch (Exception e)
                {
                    e.LogAsError("Exception while generating history for device " + data.Info.UniqueId);
                }
            }
            // A fresh GUID in "N" format (32 hex digits, no hyphens) names each file, so separate
            // saves don't overwrite each other.
            var filePath = Path.Combine(m_historyPath, $"{Guid.NewGuid():N}{HISTORY_FILE_EXTENSION}");
            try
            {
                // A failed write loses this message, but the rotation below still runs.
                File.WriteAllText(filePath, jsonLinesBuilder.ToString());
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while saving history file " + filePath);
            }
            // Rotation keeps the newest files. Walking newest first, a file is deleted only once
            // the sizes already kept exceed m_maxHistorySize. With a 1000-byte budget and files of
            // 400, 500, 300 and 200 bytes, newest first, the running total goes 400, 900, then
            // 1200 (900 is not over the budget), so the first three are kept and the 200-byte file
            // is deleted; the kept total can overshoot by up to one file.
            try
            {
                var historyDirInfo = new DirectoryInfo(m_historyPath);
                var dataLossOccurred = false;
                long totalFilesSize = 0;
                // Sorting by creation time, newest first, makes the file just written the first
                // one counted.
                foreach (var historyFile in historyDirInfo.EnumerateFiles($"*{HISTORY_FILE_EXTENSION}", SearchOption.AllDirectories).OrderByDescending(f => f.CreationTimeUtc))
                {
                    if (totalFilesSize > m_maxHistorySize)
                    {
                        historyFile.Delete();
                        dataLossOccurred = true;
                    }
                    else
                    {
                        totalFilesSize += historyFile.Length;
                    }
                }
                if (dataLossOccurred)
                {
                    // The marker stays until a replay is delivered, so a loss is still reported
                    // even if later saves fit within the budget.
                    File.WriteAllText(m_historyDataLossFile, string.Empty);
                }
            }
            catch (Exception e)
            {
                e.LogAsError("Exception while rotating history");
            }
        }

        /// <summary>
        /// Drains the telemetry queue using the client captured at entry, until the queue is empty.
        /// A failed send, including any made while IsConnected is false, moves that message to
        /// history instead of back into the queue. With no client, the queue is left untouched.
        /// </summary>
        private async Task dequeue()
        {
            var deviceClient = m_deviceClient;
            if (deviceClient is null)
            {
                return;
            }
            LogManager.WriteNetworkTrace($"Dequeuing telemetries to send ({m_telemetriesQueue.Count} items)");
            while (m_telemetriesQueue.TryDequeue(out var messageData))
            {
                var sent = await sendIoTEvent(deviceClient, messageData);
                if (sent)
                {
                    continue;
                }
                // History, not the queue, holds what could not be sent; readAndSendHistory replays
                // it after the next connection.
                addToHistory(messageData);
            }
        }

        /// <summary>
        /// SDK callback for connection changes. Only Connected counts as connected; any other
        /// status, such as a disconnect with retry, sets IsConnected to false. Callbacks that
        /// arrive once disposal has started are ignored, so they don't reach disposed
        /// collaborators.
        /// </summary>
        private void deviceClient_ConnectionStatusChanged(ConnectionStatus status, ConnectionStatusChangeReason reason)
        {
            if (Disposed || Disposing)
            {
                return;
            }
            IsConnected = status == ConnectionStatus.Connected;
            LogManager.WriteTrace($"IoT Hub connection status changed to '{status}' for reason '{reason}'");
        }

        /// <summary>
        /// acceptGateway handler. Creating the marker file is the whole acceptance: it ends the
        /// poll in tryRegisterTelemetryGateway and marks registration across restarts. Writing a
        /// null string creates or empties the file; a write failure is answered with 500.
        /// </summary>
        private async Task<MethodResponse> onAcceptGateway(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("acceptGateway received");

            try
            {
                await File.WriteAllTextAsync(m_telemetryMarkerFile, (string)null);
            }
            catch (Exception e)
            {
                e.LogAsError("Error while accepting gateway");
                return new MethodResponse(m_emptyJson, RPC_FAILED);
            }

            LogManager.WriteInformation("acceptGateway executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// applySpeakerPreset handler, for monitored devices only. Checks run in this order:
        /// payload parsed, collector manager available, device known, command supported, device
        /// online (otherwise 410), no preset already running (otherwise 406). The preset itself is
        /// awaited, and a false result gives 500. A request addressed to the gateway's own id is
        /// refused with 400.
        /// </summary>
        private async Task<MethodResponse> onApplySpeakerPreset(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("applySpeakerPreset received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            LogManager.WriteTrace("applySpeakerPreset " + json);
            // A payload of JSON null deserializes to null and is answered with 400; malformed JSON
            // throws from DeserializeObject instead.
            var data = JsonConvert.DeserializeObject<applySpeakerPresetCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing applySpeakerPreset JSON " + json);
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (data.DeviceId != m_systemManager.GetUniqueId())
            {
                // The collector manager is resolved from PIoC on each call; while it is
                // unavailable, the command is refused with 400.
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(data.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: applySpeakerPreset request was not for me or for any of my monitored devices: requested " +
                                          data.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!collector.SupportsApplySpeakerPreset())
                {
                    // Each refusal after the device lookup is recorded on the collector through
                    // OnCloudCommandFailed before answering.
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") does not support the applySpeakerPreset command");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!collector.Entity.IsConnected)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is offline");
                    return new MethodResponse(m_emptyJson, RPC_GONE);
                }

                if (collector.ApplySpeakerPresetInProgress)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is already applying the last speaker preset");
                    // Device is applying the speaker preset
                    return new MethodResponse(m_emptyJson, RPC_NOT_ACCEPTABLE);
                }
                if (!await collector.ApplySpeakerPreset(data.Url, data.SpeakerIdx, data.HizTransformer, data.Meqs))
                {
                    m_systemManager.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while applying speaker preset");
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while applySpeakerPreset. This device does not support the applySpeakerPreset command");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            LogManager.WriteInformation("sendLogs executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// blink handler. A monitored device blinks through its collector's Blink, and the gateway
        /// itself through SystemManager's awaited Blink. Either failure gives 500, and the outcome
        /// is reported to whichever object carried it out.
        /// </summary>
        private async Task<MethodResponse> onBlink(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("Blink received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var data = JsonConvert.DeserializeObject<blinkDeviceCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing blink JSON " + json);
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (data.DeviceId != m_systemManager.GetUniqueId())
            {
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(data.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: Blink request was not for me or for any of my monitored devices: requested " +
                                          data.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!collector.Blink())
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while blinking device " + collector.Entity.UniqueId);
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                if (!await m_systemManager.Blink())
                {
                    m_systemManager.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while blinking");
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                m_systemManager.OnCloudCommandSucceeded();
            }

            LogManager.WriteInformation("Blink executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// readDiagnostic handler, for monitored devices only, with the same check order as
        /// applySpeakerPreset. ReadDiagnostics is called without its result being checked, so 200
        /// means the checks passed and the call was made, not that the operation completed.
        /// ReadDiagnosticsInProgress is what keeps a second request out with 406.
        /// </summary>
        private async Task<MethodResponse> onReadDiagnostic(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("sendLogs received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            // Uses the same payload shape as sendLogs; Url, Headers and Timeout go to the
            // collector unchanged.
            var data = JsonConvert.DeserializeObject<sendDataToUrlCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing readDiagnostics JSON " + json);
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (data.DeviceId != m_systemManager.GetUniqueId())
            {
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(data.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: readDiagnostics request was not for me or for any of my monitored devices: requested " +
                                          data.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }

                if (!collector.SupportsReadDiagnostics())
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") does not support the readDiagnostics command");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }

                if (!collector.Entity.IsConnected)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is offline");
                    return new MethodResponse(m_emptyJson, RPC_GONE);
                }


                if (collector.ReadDiagnosticsInProgress)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is already reading the diagnostics");
                    // Device is already reading the logs
                    return new MethodResponse(m_emptyJson, RPC_NOT_ACCEPTABLE);
                }

                collector.ReadDiagnostics(data.Url, data.Headers, data.Timeout);

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while readDiagnostics. This device does not support the readDiagnostics command");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            LogManager.WriteInformation("readDiagnostics executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// sendLogs handler. It follows the same flow as readDiagnostic but is guarded by
        /// SupportsSendLogs and SendLogsInProgress. SendLogs is started without checking a result,
        /// so 200 reports acceptance rather than completion.
        /// </summary>
        private async Task<MethodResponse> onSendLogs(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("sendLogs received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var data = JsonConvert.DeserializeObject<sendDataToUrlCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing sendLogs JSON " + json);
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (data.DeviceId != m_systemManager.GetUniqueId())
            {
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(data.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: sendLogs request was not for me or for any of my monitored devices: requested " +
                                          data.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }

                if (!collector.SupportsSendLogs())
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") does not support the sendLogs command");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }

                if (!collector.Entity.IsConnected)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is offline");
                    return new MethodResponse(m_emptyJson, RPC_GONE);
                }


                if (collector.SendLogsInProgress)
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("The selected device (" + collector.Entity.UniqueId +
                                          ") is already sending the logs");
                    // Device is sending the logs
                    return new MethodResponse(m_emptyJson, RPC_NOT_ACCEPTABLE);
                }

                collector.SendLogs(data.Url, data.Headers, data.Timeout);

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while sendLogs. This device does not support the sendLogs command");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            LogManager.WriteInformation("sendLogs executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// setGWInfo handler: sets the gateway's telemetry period from Interval. DeviceId is not
        /// examined, so every request applies to the gateway. Checks on the Interval value are left
        /// to SetTelemetryPeriod, whose false result gives 500.
        /// </summary>
        private async Task<MethodResponse> onSetGwInfo(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("setGWInfo received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var data = JsonConvert.DeserializeObject<setGwInfoDeviceCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing setGWInfo JSON " + json);
                // return error code
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (!await m_systemManager.SetTelemetryPeriod(data.Interval))
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while setting telemetry period");
                return new MethodResponse(m_emptyJson, RPC_FAILED);
            }

            m_systemManager.OnCloudCommandSucceeded();
            LogManager.WriteInformation("setGWInfo executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }


        /// <summary>
        /// setPowerRedundancy handler, for the gateway only. Any other DeviceId is refused with 400
        /// before SystemManager is called.
        /// </summary>
        private async Task<MethodResponse> onSetPowerRedundancy(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("setPowerRedundancy received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var request = JsonConvert.DeserializeObject<setPowerRedundancyCommand>(json);
            if (request is null)
            {
                LogManager.WriteError("Error while parsing setPowerRedundancy JSON " + json);
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            if (request.DeviceId != m_systemManager.GetUniqueId())
            {
                LogManager.WriteError("error: monitored devices does not support set of power redundancy enable");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            if (!await m_systemManager.SetPowerRedundancyWarningEnable(request.IsOn ? 1 : 0))
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while setting power redundancy");
                return new MethodResponse(m_emptyJson, RPC_FAILED);
            }

            m_systemManager.OnCloudCommandSucceeded();
            LogManager.WriteInformation("setPowerRedundancy " + request.DeviceId + " executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// setTelemetryInfo handler. Unlike setGWInfo, it changes the metrics period through
        /// SetMetricsPeriod.
        /// </summary>
        private async Task<MethodResponse> onSetTelemetryInfo(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("setTelemetryInfo received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var data = JsonConvert.DeserializeObject<setTelemetryInfoCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing setTelemetryInfo JSON " + json);
                // return error code
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (!await m_systemManager.SetMetricsPeriod(data.Interval))
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while setting telemetry period");
                return new MethodResponse(m_emptyJson, RPC_FAILED);
            }

            m_systemManager.OnCloudCommandSucceeded();
            LogManager.WriteInformation("setTelemetryInfo executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// unlinkDevice handler. A monitored device is removed through
        /// EntityCollectorsManager.Unlink and the gateway through SystemManager.Unlink. In both
        /// cases a false result gives 500 and OnCloudCommandFailed on the object that carried out
        /// the command.
        /// </summary>
        private async Task<MethodResponse> onUnlinkDevice(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("unlinkDevice received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var request = JsonConvert.DeserializeObject<unlinkDeviceCommand>(json);
            if (request is null)
            {
                LogManager.WriteError("Error while parsing unlinkDevice JSON " + json);
                // return error code
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (request.DeviceId != m_systemManager.GetUniqueId())
            {
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(request.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: Unlink request was not for me or for any of my monitored devices: requested " +
                                          request.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.Unlink(collector))
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while unlinking device " + collector.Entity.UniqueId);
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                if (!await m_systemManager.Unlink())
                {
                    m_systemManager.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while unlinking");
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                m_systemManager.OnCloudCommandSucceeded();
            }
            LogManager.WriteInformation("unlinkDevice " + request.DeviceId + " executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }

        /// <summary>
        /// updateFw handler. Firmware is passed unchanged to the monitored device's collector or to
        /// SystemManager, and the update is awaited before answering, so the response reflects the
        /// update's result.
        /// </summary>
        private async Task<MethodResponse> onUpdateFw(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("updateFw received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var data = JsonConvert.DeserializeObject<fwUpdateDeviceCommand>(json);
            if (data is null)
            {
                LogManager.WriteError("Error while parsing updateFw JSON " + json);
                // return error code
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (data.DeviceId != m_systemManager.GetUniqueId())
            {
                var entityCollectorsManager = PIoC.Get<EntityCollectorsManager>();
                if (entityCollectorsManager is null)
                {
                    LogManager.WriteError("error: i was not ready to receive commands");
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }
                if (!entityCollectorsManager.TryGetCollector(data.DeviceId, out var collector))
                {
                    LogManager.WriteError("error: Blink request was not for me or for any of my monitored devices: requested " +
                                          data.DeviceId + " - mine " + m_systemManager.GetUniqueId());
                    return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
                }

                if (!await collector.UpdateFirmware(data.Firmware))
                {
                    collector.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while updating device " + collector.Entity.UniqueId);
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                collector.OnCloudCommandSucceeded();
            }
            else
            {
                if (!await m_systemManager.UpdateFirmware(data.Firmware))
                {
                    m_systemManager.OnCloudCommandFailed();
                    LogManager.WriteError("Error occurred while updateFw");
                    return new MethodResponse(m_emptyJson, RPC_FAILED);
                }

                m_systemManager.OnCloudCommandSucceeded();
            }

            LogManager.WriteInformation("updateFw executed");
            return new MethodResponse(m_emptyJson, RPC_SUCCESS);
        }


        /// <summary>
        /// webrtcOffer handler, for the gateway only: both DeviceId and ProjectId must match
        /// SystemManager's values. The answer from SendWebrtcOffer is sent back as the UTF-8
        /// payload instead of "{}", and a null answer gives 500.
        /// </summary>
        private async Task<MethodResponse> onWebrtcOffer(MethodRequest methodRequest, object? userContext)
        {
            LogManager.WriteInformation("webrtcOffer received");

            // Parse the json payload
            var json = methodRequest.DataAsJson;
            var request = JsonConvert.DeserializeObject<webrtcOfferCommand>(json);
            if (request is null)
            {
                LogManager.WriteError("Error while parsing webrtcOffer JSON " + json);
                // return error code
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }
            if (request.DeviceId != m_systemManager.GetUniqueId())
            {
                LogManager.WriteError("error: monitored devices don't support webrtcOffer");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            if (request.ProjectId != m_systemManager.GetProjectId())
            {
                LogManager.WriteError("error: monitored devices don't support webrtcOffer");
                return new MethodResponse(m_emptyJson, RPC_BAD_REQUEST);
            }

            var description = await m_systemManager.SendWebrtcOffer(request.Description, request.IceServers);
            if (description is null)
            {
                m_systemManager.OnCloudCommandFailed();
                LogManager.WriteError("Error occurred while forwarding the offer");
                return new MethodResponse(m_emptyJson, RPC_FAILED);
            }

            m_systemManager.OnCloudCommandSucceeded();
            LogManager.WriteInformation("webrtcOffer " + request.DeviceId + " executed");
            return new MethodResponse(Encoding.UTF8.GetBytes(description), RPC_SUCCESS);
        }

        /// <summary>
        /// Replays offline history as one RecoveredFaultsMessage. For each device, only fault
        /// values that changed from the previous line are emitted. The files are read oldest first,
        /// by creation time, so "previous" is the line saved before it.
        /// </summary>
        private async Task readAndSendHistory()
        {
            // The client is read once; without one, nothing is read and the history waits for a
            // later connection.
            var deviceClient = m_deviceClient;
            if (deviceClient is null)
            {
                return;
            }
            try
            {
                // The file list is taken once. Files saved after this point are neither replayed
                // nor deleted here and wait for the next replay. Reading oldest first makes the
                // per-device change detection follow save order.
                var historyFiles = System.IO.Directory.GetFiles(m_historyPath, $"*{HISTORY_FILE_EXTENSION}")
                                                      .OrderBy(f => File.GetCreationTimeUtc(f))
                                                      .ToArray();
                // The data-loss flag is global: when it is set, every device in the message is
                // marked DataLoss.
                var hasDataLoss = File.Exists(m_historyDataLossFile);
                var historyDevices = new Dictionary<string, DeviceHistoryData>();
                // Last seen value of each fault, per device id and keyed by fault property name.
                // It starts empty for a device, so that device's first line records all sixteen
                // faults.
                var currentDeviceFaults = new Dictionary<string, Dictionary<string, object?>>();
                foreach (var file in historyFiles)
                {
                    foreach (var line in await File.ReadAllLinesAsync(file))
                    {
                        historyElement? element;
                        try
                        {
                            // A line that throws or parses to null is logged and skipped; the rest
                            // of the file is still read.
                            element = JsonConvert.DeserializeObject<historyElement>(line);
                        }
                        catch (Exception e)
                        {
                            e.LogAsError("Invalid history line " + line);
                            continue;
                        }
                        if (element is null)
                        {
                            LogManager.WriteError("Invalid history line " + line);
                            continue;
                        }

                        // Collects the faults that changed on this line, stamped with the line's
                        // timestamp.
                        var elementData = new DeviceHistoryElementData(element.Info.TimeStamp);
                        // On the first line seen for a device, that line's info becomes the device
                        // entry for the whole message.
                        if (!historyDevices.TryGetValue(element.Info.UniqueId, out var deviceData))
                        {
                            deviceData = new DeviceHistoryData(element.Info, new List<DeviceHistoryElementData>())
                            {
                                DataLoss = hasDataLoss
                            };
                            historyDevices[element.Info.UniqueId] = deviceData;
                            //In this case we assume faults are all cleared at the first data available for the device
                            currentDeviceFaults[element.Info.UniqueId] = new();
                        }
                        else
                        {
                            if (!currentDeviceFaults.TryGetValue(element.Info.UniqueId, out var deviceFaults))
                            {
                                currentDeviceFaults[element.Info.UniqueId] = new();
                            }
                        }
                        var currentFaults = currentDeviceFaults[element.Info.UniqueId];
                        // Worked trace: if a device's Temp is false, false and then true on three
                        // lines, the first line records Temp=false because nothing is known yet,
                        // the second records nothing for Temp, and the third records Temp=true.
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.Temp, nameof(element.Faults.Temp));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.Mains, nameof(element.Faults.Mains));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.LimitingCH, nameof(element.Faults.LimitingCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.NominalImpedanceCH, nameof(element.Faults.NominalImpedanceCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.PilotToneCH, nameof(element.Faults.PilotToneCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.DampingCH, nameof(element.Faults.DampingCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.ShortCircuitCH, nameof(element.Faults.ShortCircuitCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.LoadAlarmCH, nameof(element.Faults.LoadAlarmCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.HWFaultCH, nameof(element.Faults.HWFaultCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.HWFault, nameof(element.Faults.HWFault));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.DspLoad, nameof(element.Faults.DspLoad));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.InputPilotToneCH, nameof(element.Faults.InputPilotToneCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.HFProtectionCH, nameof(element.Faults.HFProtectionCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.ProtectionCH, nameof(element.Faults.ProtectionCH));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.PowerRedundancyWarning, nameof(element.Faults.PowerRedundancyWarning));
                        updateFaultIfChanged(currentFaults, elementData, element.Faults.EasySwap, nameof(element.Faults.EasySwap));
                        
                        // Lines with no change are dropped, so the message carries only
                        // transitions. A device whose later lines never change still appears, with
                        // its first line.
                        if (elementData.Faults.Count == 0)
                        {
                            LogManager.WriteTrace($"No changes detected for device {element.Info.UniqueId} in date {elementData.Date}");
                        }
                        else
                        {
                           deviceData.Data.Add(elementData);
                        }
                    }
                }
                // When no line could be read there is nothing to send, and no file is deleted.
                if (historyDevices.Count == 0)
                {
                    LogManager.WriteTrace("No recovered fault found, no need to notify universo");
                }
                else
                {
                    // The message id is the gateway id plus the current file time, the same scheme
                    // used for the other messages, and the gateway's own info is attached.
                    var recoveredMessage = new RecoveredFaultsMessage($"{m_systemManager.GetUniqueId()}:{DateTime.UtcNow.ToFileTime()}", m_systemManager.GetMyDeviceInfoData());
                    recoveredMessage.Devices.AddRange(historyDevices.Values);
                    // Files are deleted only after the send succeeds. If sending fails or the
                    // bridge is disconnected, everything stays for the next connection, which
                    // rebuilds the message from all files again.
                    if (await sendIoTEvent(deviceClient, recoveredMessage))
                    {
                        try
                        {
                            foreach (var file in historyFiles)
                            {
                                File.Delete(file);
                            }
                            // File.Delete raises no error when the marker is absent, so this also
                            // works when no loss occurred.
                            File.Delete(m_historyDataLossFile);
                        }
                        catch (Exception e)
                        {
                            e.LogAsError("Exception while clearing history");
                        }                       
                    }
                }
            }
            catch (Exception e)
            {
                e.LogAsError("Can't send history");
            }
        }
        /// <summary>
        /// Records newValue when the fault has no known value yet or differs from the last one,
        /// updating both the line's change set and the running state. The static Equals(object,
        /// object) compares the boxed values with their own Equals, so equal boxed numbers or
        /// booleans count as unchanged.
        /// </summary>
        internal static void updateFaultIfChanged(IDictionary<string, object?> currentFaults, DeviceHistoryElementData elementData, object newValue, string valuePropName)
        {
            if (currentFaults.TryGetValue(valuePropName, out var currentValue) && Equals(currentValue, newValue))
            {
                return;
            }
            elementData.Faults[valuePropName] = newValue;
            currentFaults[valuePropName] = newValue;
        }

        /// <summary>
        /// Starts the single background loop that pulls cloud-to-device messages. The first check
        /// avoids starting a task when a loop already runs. The task checks again under the flag's
        /// lock before claiming it, so two calls that both pass the first check still start only
        /// one loop.
        /// </summary>
        private void receiveC2dAsync()
        {
            if (m_isReceivingC2d.Value)
            {
                //Already started receiving c2d
                return;
            }
            Task.Run(async () =>
            {
                using (var token = m_isReceivingC2d.Lock.CreateUpgradeableReadToken())
                {
                    token.Acquire();
                    if (m_isReceivingC2d.Value)
                    {
                        //Already started receiving c2d
                        return;
                    }

                    m_isReceivingC2d.Value = true;
                }

                LogManager.WriteInformation("Receiving cloud to device messages from service");
                // The loop ends only when the client is cleared or the bridge is being disposed. A
                // receive error is logged and the loop tries again at once.
                while (m_deviceClient != null && !Disposed && !Disposing)
                {
                    try
                    {
                        // ReceiveAsync can return null, which is skipped.
                        var receivedMessage = await m_deviceClient.ReceiveAsync();
                        if (receivedMessage is null)
                        {
                            continue;
                        }

                        // Messages are only logged and then completed, which removes them from the
                        // hub's queue; their content is not acted on.
                        LogManager.WriteNetworkTrace("Received message: {0}", Encoding.UTF8.GetString(receivedMessage.GetBytes()));
                        await m_deviceClient.CompleteAsync(receivedMessage);
                    }
                    catch (Exception e)
                    {
                        e.LogAsWarning("Exception while receiving messages from cloud");
                    }
                }

                LogManager.WriteInformation("Ended receiving cloud to device messages from service");
                // Clearing the flag lets a later OnConnected start a new loop.
                m_isReceivingC2d.Value = false;
            });
        }

        /// <summary>
        /// Registers the direct method handlers once per bridge. The check-and-set of
        /// m_methodsRegistering under its lock lets only one caller register at a time. A caller
        /// that finds registration running or done returns at once without waiting for it.
        /// </summary>
        private async Task registerDirectMethods(DeviceClient deviceClient)
        {
            if (m_methodsRegistered)
            {
                return;
            }
            using (var token = m_methodsRegistering.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                if (m_methodsRegistering.Value || m_methodsRegistered)
                {
                    return;
                }

                m_methodsRegistering.Value = true;
            }

            //Now registering all the methods for direct method call. We have to use a lock to prevent concurrent method registratrion
            try
            {
                // The names given here are the method names the cloud invokes, so renaming one
                // breaks calls to it. If any registration throws, m_methodsRegistered stays false
                // and the next OnConnected registers all eleven again.
                await deviceClient.SetMethodHandlerAsync("blink", onBlink, null);
                await deviceClient.SetMethodHandlerAsync("acceptGateway", onAcceptGateway, null);
                await deviceClient.SetMethodHandlerAsync("updateFw", onUpdateFw, null);
                await deviceClient.SetMethodHandlerAsync("setGWInfo", onSetGwInfo, null);
                await deviceClient.SetMethodHandlerAsync("unlinkDevice", onUnlinkDevice, null);
                await deviceClient.SetMethodHandlerAsync("setPowerRedundancy", onSetPowerRedundancy, null);
                await deviceClient.SetMethodHandlerAsync("webrtcOffer", onWebrtcOffer, null);
                await deviceClient.SetMethodHandlerAsync("sendLogs", onSendLogs, null);
                await deviceClient.SetMethodHandlerAsync("readDiagnostic", onReadDiagnostic, null);
                await deviceClient.SetMethodHandlerAsync("setTelemetryInfo", onSetTelemetryInfo, null);
                await deviceClient.SetMethodHandlerAsync("applySpeakerPreset", onApplySpeakerPreset, null);
                m_methodsRegistered = true;
            }
            catch (Exception e)
            {
                e.LogAsError();
                m_methodsRegistered = false;
            }

            // Cleared after either outcome so a later attempt can proceed.
            m_methodsRegistering.Value = false;
        }

        /// <summary>
        /// Drains the metrics queue using the client captured at entry. The result of each send is
        /// ignored, so metrics sent while disconnected are lost rather than stored.
        /// </summary>
        private async Task sendAmpMetricsMessages()
        {
            var deviceClient = m_deviceClient;
            if (deviceClient is null)
            {
                return;
            }

            LogManager.WriteNetworkTrace($"Dequeuing telemetries to send ({m_metricsQueue.Count} items)");
            while (m_metricsQueue.TryDequeue(out var messageData))
            {
                await sendIoTEvent(deviceClient, messageData);
            }
        }

        /// <summary>
        /// Sends one message as UTF-8 JSON and reports whether it succeeded. It returns false
        /// without serializing when IsConnected is false, and also on a serialization error or when
        /// SendEventAsync throws. Callers decide whether false means saving to history or dropping
        /// the message.
        /// </summary>
        private async Task<bool> sendIoTEvent(DeviceClient deviceClient, IoTMessageBase messageData)
        {
            if (!IsConnected)
            {
                LogManager.WriteWarning("Can't send message " + messageData.MessageId + " because the cloud bride is disconnected");
                return false;
            }
            string json;
            try
            {
                json = JsonConvert.SerializeObject(messageData);
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Cant serialize message " + messageData.MessageId + " data to json:"));
                return false;
            }
            try
            {
                LogManager.WriteNetworkTrace("Sending IoT message:\n" + json);
                using var message = new Message(Encoding.UTF8.GetBytes(json));
                // Declaring application/json and utf-8 lets IoT Hub read the body as JSON, which
                // routing queries on the message body need.
                message.ContentType = "application/json";
                message.ContentEncoding = "utf-8";
                await deviceClient.SendEventAsync(message);
                LogManager.WriteTrace("Sent message " + messageData.MessageId);
                return true;
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Send failed for message " + messageData.MessageId + " with exception:"));
                return false;
            }
        }

        /// <summary>
        /// Reads the hub address saved after provisioning. Returns true only for an existing file
        /// with a non-blank IoTHubUri. A missing file or a blank value returns false, while a
        /// malformed file throws out of this method.
        /// </summary>
        private bool tryReadIoTHubUriFromFile(string filePath, [MaybeNullWhen(false)] out string? iotHubUri)
        {
            if (File.Exists(filePath))
            {
                var infos = JsonConvert.DeserializeObject<IoTConnectionInfos>(File.ReadAllText(filePath));
                iotHubUri = infos?.IoTHubUri;
            }
            else
            {
                iotHubUri = null;
            }

            return !string.IsNullOrWhiteSpace(iotHubUri);
        }

        /// <summary>
        /// Registration handshake run before the first telemetry: it sends a
        /// RegisterGatewayMessage, then waits for the cloud to call acceptGateway, which creates
        /// the marker file. The file is checked before each 1000 ms delay, for at most 60 checks.
        /// If it appears 2.5 s in, the checks at 0, 1 and 2 s miss it, the check at 3 s finds it,
        /// and the method returns after the following delay, at about 4 s.
        /// </summary>
        private async Task<bool> tryRegisterTelemetryGateway(DeviceClient deviceClient)
        {
            LogManager.WriteInformation("Sending gateway register command");
            var deviceData = m_systemManager.GetMyDeviceInfoData();
            var messageData = new RegisterGatewayMessage($"{m_systemManager.GetUniqueId()}:{DateTime.UtcNow.ToFileTime()}", deviceData);
            if (!await sendIoTEvent(deviceClient, messageData))
            {
                return false;
            }

            var steps = CLOUDGATEWAY_REGISTRATION_PERIOD_STEPS;
            var registered = false;
            // Disposal also ends the wait, returning false unless the marker had already been
            // seen.
            while (steps > 0 && !registered && !Disposing && !Disposed)
            {
                registered = File.Exists(m_telemetryMarkerFile);
                await Task.Delay(CLOUDGATEWAY_REGISTRATION_STEP_MILLISECS);
                steps--;
            }

            if (registered)
            {
                LogManager.WriteInformation("Gateway successfully registered");
            }

            return registered;
        }

        /// <summary>
        /// Fetches location JSON from a public IP information service until one attempt succeeds.
        /// After a failure m_geoData stays null and the next call tries again. The absolute address
        /// bypasses the apiRoot base address.
        /// </summary>
        private async Task updateGeoData()
        {
            if (m_geoData is not null)
            {
                return;
            }

            try
            {
                m_geoData = JsonConvert.DeserializeObject<GeoData>(await m_httpClient.GetStringAsync("https://ipinfo.io/json"));
            }
            catch (Exception e)
            {
                e.LogAsError();
            }
        }

        /// <summary>
        /// The status handler is removed first, so no callback reaches IsConnected while the client
        /// shuts down. Pending HTTP requests are cancelled before the HttpClient is disposed.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_deviceClient?.SetConnectionStatusChangesHandler(null);
            m_httpClient.CancelPendingRequests();
            m_httpClient.Dispose();
            m_deviceClient?.Dispose();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Runs from the IsConnected setter on each transition to connected. Handler registration
        /// and history replay run on the thread pool so the status callback is not held up. The
        /// receive loop is started only when none is running.
        /// </summary>
        protected void OnConnected()
        {
            LogManager.WriteInformation("Cloud bridge connected");
            if (!m_methodsRegistered && m_deviceClient != null)
            {
                Task.Run(() => registerDirectMethods(m_deviceClient));
            }
            if (!m_isReceivingC2d.Value)
            {
                receiveC2dAsync();
            }

            Task.Run(readAndSendHistory);
        }

        protected void OnDisconnected()
        {
            LogManager.WriteInformation("Cloud bridge disconnected");
        }

        /// <summary>
        /// Prepares and opens the hub connection. Every validation failure throws and leaves
        /// m_deviceClient null, so later sends are skipped. The steps depend on each other in
        /// order: the signed manifest gives the keys and ids, the hardware check ties it to this
        /// board, the signed iv file decrypts the keys, and the keys authenticate both provisioning
        /// and the hub connection.
        /// </summary>
        protected override async Task OnInitialize()
        {
            //Check files and connection
            if (!File.Exists(m_manifestPath))
            {
                throw new FileNotFoundException("Can't find manifest file", m_manifestPath);
            }
            // Reports the cloud as disconnected before any connection exists, so SystemManager
            // starts from disconnected until the first Connected status arrives.
            await m_systemManager.SetCloudConnectionStatus(false);
            // The manifest is read only through TryGetFileWithSignature with its ".sign" sibling,
            // and the returned bytes, not the raw file, are parsed.
            if (!m_securityManager.TryGetFileWithSignature(m_manifestPath, m_manifestPath + ".sign", out var manifestData))
            {
                throw new InvalidOperationException("Invalid manifest file");
            }

            var manifestJson = Encoding.UTF8.GetString(manifestData);
            var manifest = JsonConvert.DeserializeObject<Manifest>(manifestJson);
            // DeviceId, IdScope, Primary and HardwareId must be non-blank; Secondary may be empty.
            if (manifest is null ||
                string.IsNullOrWhiteSpace(manifest.DeviceId) ||
                string.IsNullOrWhiteSpace(manifest.IdScope) ||
                string.IsNullOrWhiteSpace(manifest.Primary) ||
                string.IsNullOrWhiteSpace(manifest.HardwareId))
            {
                throw new InvalidOperationException("An invalid manifest file has been found");
            }

            //Check Hardware Id
            var hardwareIdFile = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "C:/HwId" : "/sys/firmware/devicetree/base/serial-number";
            // The board serial file, chosen by platform, must exist and, once trimmed of
            // whitespace and then of NUL characters at either end, equal HardwareId exactly.
            if (!File.Exists(hardwareIdFile) || (await File.ReadAllTextAsync(hardwareIdFile)).Trim().Trim((char)0) != manifest.HardwareId)
            {
                throw new InvalidOperationException("Invalid Hardware id");
            }

            if (!m_securityManager.TryGetFileWithSignature(m_ivFilePath, m_ivFilePath + ".sign", out var ivData))
            {
                throw new InvalidOperationException("An invalid iv file has been found");
            }

            // Both keys are decrypted with the same iv data.
            if (!m_securityManager.TryDecryptBase64(manifest.Primary, ivData, out var primaryKey))
            {
                throw new InvalidOperationException("Can't decrypt primary key from manifest");
            }

            string? secondaryKey;
            if (!string.IsNullOrWhiteSpace(manifest.Secondary))
            {
                if (!m_securityManager.TryDecryptBase64(manifest.Secondary, ivData, out secondaryKey!))
                {
                    throw new InvalidOperationException("Can't decrypt secondary key from manifest");
                }
            }
            else
            {
                secondaryKey = null;
            }

            // Location is fetched before connecting, so when the lookup succeeds the first metrics
            // already carry it.
            await updateGeoData();

            LogManager.WriteTrace("Connecting device " + manifest.DeviceId);
            // The provider holds the decrypted keys for both provisioning and the hub
            // authentication below. It is disposed when OnInitialize returns, after GetPrimaryKey
            // has been read.
            using var security = new SecurityProviderSymmetricKey(manifest.DeviceId, primaryKey, secondaryKey);
            // Provisioning runs only when no hub address is stored; a stored address is reused on
            // later starts without contacting the provisioning service.
            if (!tryReadIoTHubUriFromFile(m_connectionInfoPath, out var iotHubUri))
            {
                LogManager.WriteWarning("Device not provisioned");
                LogManager.WriteTrace("Initializing the device provisioning client...");
                using var transportHandler = new ProvisioningTransportHandlerHttp();
                // Create device provisioning client
                var provClient = ProvisioningDeviceClient.Create(GLOBAL_ENDPOINT, manifest.IdScope, security, transportHandler);
                LogManager.WriteTrace("Initialized for device Id " + security.GetRegistrationID() + ".");
                // Register the device with the Device Provision Service.
                LogManager.WriteTrace("Registering with the device provisioning service...");
                // Registers over HTTP with the manifest's IdScope. Any status other than Assigned
                // throws and nothing is saved, so the next start provisions again.
                var result = await provClient.RegisterAsync();
                if (result.Status != ProvisioningRegistrationStatusType.Assigned)
                {
                    throw new Exception("Registration failed. Error: " + result.ErrorMessage);
                }
                LogManager.WriteTrace($"Device {result.DeviceId} registered to {result.AssignedHub}.");
                var connectionInfos = new IoTConnectionInfos(result.AssignedHub);
                // The assigned hub is saved and then read back through tryReadIoTHubUriFromFile,
                // so both paths get the address from the same file.
                await File.WriteAllTextAsync(m_connectionInfoPath, JsonConvert.SerializeObject(connectionInfos));
                if (!tryReadIoTHubUriFromFile(m_connectionInfoPath, out iotHubUri))
                {
                    throw new Exception("IoTHub URI file not found after provisioning success");
                }
            }

            //Now we have the IoT Hub Uri, we can connect through the primary key
            LogManager.WriteTrace("Creating symmetric key authentication for IoT Hub...");
            // Only the primary key is used for the hub connection.
            var authentication = new DeviceAuthenticationWithRegistrySymmetricKey(manifest.DeviceId, security.GetPrimaryKey());
            m_deviceClient = DeviceClient.Create(iotHubUri, authentication, TransportType.Mqtt);
            // The handler is attached before the first operation opens the connection, so the
            // first status change is not missed; IsConnected changes only through this handler.
            m_deviceClient.SetConnectionStatusChangesHandler(deviceClient_ConnectionStatusChanged);
            // The receive loop and handler registration both start here, before IsConnected is
            // first set. OnConnected calls them again later, and their flags make the repeats
            // return early.
            receiveC2dAsync();
            await registerDirectMethods(m_deviceClient);
        }

        /// <summary>
        /// Downloads the device family list from the apiRoot service. The relative path is resolved
        /// against BaseAddress, so with a base that lacks a trailing slash its last segment is
        /// replaced. Returns null on any non-success status or exception, and also when the body is
        /// JSON null.
        /// </summary>
        public async Task<List<DeviceFamilyInfo>?> GetFamilyModelsInfo()
        {
            try
            {
                var response = await m_httpClient.GetAsync("cloudplatform/families");
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    LogManager.WriteNetworkTrace("Received entity models infos:\n" + content);
                    return JsonConvert.DeserializeObject<List<DeviceFamilyInfo>>(content);
                }
                LogManager.WriteError("Can't get entity models info");
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Can't get entity models info with exception:"));
            }
            return null;
        }

        /// <summary>
        /// Queues one gateway telemetry message carrying the given device entries and starts
        /// sending it in the background. Before the first message it runs the registration
        /// handshake. If that fails, the data is dropped rather than saved to history, and the
        /// handshake is tried again on the next call, which may wait up to the 60 s polling window.
        /// </summary>
        public async Task SendEntityData(IEnumerable<BaseAmpUpdateData> entityData)
        {
            if (Disposed || Disposing)
            {
                LogManager.WriteWarning("The bridge is disposed or disposing, data will not be sent");
                return;
            }
            var deviceClient = m_deviceClient;
            if (deviceClient is null)
            {
                LogManager.WriteError("Device client not initialized, data will not be sent");
                return;
            }
            if (!m_telemetryRegistered)
            {
                if (await tryRegisterTelemetryGateway(deviceClient))
                {
                    m_telemetryRegistered = true;
                }
                else
                {
                    LogManager.WriteError("Can't register telemetry gateway");
                    return;
                }
            }

            // The id combines the gateway's unique id with DateTime.UtcNow.ToFileTime(), a 64-bit
            // count of 100 ns intervals since the Windows file time epoch.
            var messageId = $"{m_systemManager.GetUniqueId()}:{DateTime.UtcNow.ToFileTime()}";
            var messageData = new GwUpdateMessage(messageId, m_systemManager.GetMyDeviceInfoData());
            messageData.Devices.AddRange(entityData);

            m_telemetriesQueue.Enqueue(messageData);
            // dequeue is handed to Task.Factory.StartNewRecursive and not awaited, so this method
            // returns before the send; messages that then fail go to history.
            Task.Factory.StartNewRecursive(dequeue);
        }

        /// <summary>
        /// Builds one metrics message per entry and queues them all; each id puts the device serial
        /// between the gateway id and the file time. Location fields become empty strings while geo
        /// data is unknown. Messages are queued even without a client but are drained only once
        /// m_deviceClient exists, by this call or a later one.
        /// </summary>
        public async Task SendMetricsData(List<DeviceMetricsData> metricsData)
        {
            await updateGeoData();
            var deviceData = m_systemManager.GetMyDeviceInfoData();
            foreach (var data in metricsData)
            {
                // Timestamp is in Unix seconds, unlike the file time used in the id.
                var message = new AmpMetricsMessage($"{m_systemManager.GetUniqueId()}:{data.Serial}:{DateTime.UtcNow.ToFileTime()}", data)
                {
                    City = m_geoData?.City ?? string.Empty,
                    Country = m_geoData?.Country ?? string.Empty,
                    Loc = m_geoData?.Loc ?? string.Empty,
                    Postal = m_geoData?.Postal ?? string.Empty,
                    Region = m_geoData?.Region ?? string.Empty,
                    Timezone = m_geoData?.Timezone ?? string.Empty,
                    Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    GatewayModelId = deviceData.ModelId,
                    GatewaySerial = deviceData.Serial
                };

                m_metricsQueue.Enqueue(message);
            }
            if (m_deviceClient is null)
            {
                return;
            }

            Task.Factory.StartNewRecursive(sendAmpMetricsMessages);
        }

        public bool IsConnected
        {
            get => m_isConnected;
            // Acts only on an actual change: it updates the field, waits until SystemManager
            // records the status, and then runs OnConnected or OnDisconnected. Repeated statuses,
            // such as two Connected callbacks in a row, do nothing, so OnConnected runs once per
            // reconnection.
            private set
            {
                if (m_isConnected == value)
                {
                    return;
                }

                m_isConnected = value;
                // GetResult blocks the caller, the SDK status callback, until
                // SetCloudConnectionStatus finishes.
                m_systemManager.SetCloudConnectionStatus(value).GetAwaiter().GetResult();
                if (m_isConnected)
                {
                    OnConnected();
                }
                else
                {
                    OnDisconnected();
                }
            }
        }
    }
}
