using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using CloudMonitorGateway.Managers;
using CloudMonitorGateway.Model;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Protocols.Mezzo;
using DalroVio.Audio.Protocols.Nota;
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Diagnostics.Logging.Writers;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Utilities;

namespace CloudMonitorGateway
{
    /// <summary>
    /// Builds the gateway from its settings: logging, the service provider, the managers and the
    /// communication manager; the console commands act through it.
    /// </summary>
    partial class Bootstrapper : IDisposable
    {
        public const string SETTINGS_FILENAME = "appsettings.json";
        private const string APP_DATA_FOLDER = "CloudMonitorGateway";

        /// <summary>
        /// The devices' UDP port, as the desktop programs' UDP link managers use it, and the HTTP
        /// devices' PBusX port.
        /// </summary>
        private const int UDP_REMOTE_PORT = 8002;
        private const int HTTP_REMOTE_PORT = 8082;

        private readonly string m_settingsPath;
        private readonly AppSettings m_settings;
        private readonly string m_appDataPath;
        private CommunicationManager m_communication;
        private DeployManager m_deployManager;
        private SecurityManager m_securityManager;

        public Bootstrapper(string settingsPath, AppSettings settings)
        {
            m_settingsPath = settingsPath;
            m_settings = settings;
            m_appDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), APP_DATA_FOLDER);
        }

        /// <summary>
        /// A missing settings file gives the defaults; the names in the file must match the
        /// AppSettings property names.
        /// </summary>
        public static AppSettings LoadSettings(string settingsPath)
        {
            if (!File.Exists(settingsPath))
            {
                return new AppSettings();
            }

            return JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(settingsPath)) ?? new AppSettings();
        }

        /// <summary>
        /// Paths written as "%appdata%/..." are resolved against the gateway's application data folder.
        /// </summary>
        private string resolvePath(string path)
        {
            const string APPDATA = "%appdata%";
            return path.StartsWith(APPDATA, StringComparison.OrdinalIgnoreCase)
                ? Path.Combine(m_appDataPath, path.Substring(APPDATA.Length).TrimStart('/', '\\'))
                : path;
        }

        public async Task Start()
        {
            DalroVio.IO.Directory.Ensure(m_appDataPath);
            configureLogs();

            var serviceProvider = new PIoCServiceProvider(Enumerable.Empty<ComposablePartCatalog>());
            serviceProvider.Container.ComposeExportedValue("ApplicationData", m_appDataPath);
            serviceProvider.Container.ComposeExportedValue(this);

            m_securityManager = new SecurityManager(resolvePath(m_settings.SecurityManager.PublicKeyPath));
            m_deployManager = new DeployManager(resolvePath(m_settings.DeployManager.DeployFilePath));
            m_communication = new CommunicationManager("GATEWAY_COM_MANAGER", 11, 4096);
            serviceProvider.Container.ComposeExportedValue(m_communication);
            m_settings.CommunicationManager.ActiveInterfaces.ForEach(addInterface);

            await m_deployManager.Initialize();
            try
            {
                await m_securityManager.Initialize();
            }
            catch (Exception e)
            {
                LogManager.WriteError($"Security manager not initialized, the cloud bridge cannot be provisioned: {e.Message}");
            }

            startCloud(serviceProvider);
            m_communication.Start();
            LogManager.WriteInformation("Gateway started");
        }

        /// <summary>
        /// An active interface is "Protocol@where": where is a local address or a serial port;
        /// without it the protocol runs on every local IPv4 address. The protocol's handler joins the
        /// protocol manager with the link it supports: Mezzo UDP, Nota and Http the HTTP link, Flexa
        /// ZeroMQ. A Mezzo device's discovery answer carries its identity, so the communication
        /// manager registers it and it gets a collector when its model is known and it is deployed.
        /// </summary>
        private void addInterface(string activeInterface)
        {
            var parts = activeInterface.Split('@', 2);
            IProtocolHandler handler = parts[0] switch
            {
                "Nota" => new NotaProtocolHandler(),
                "Flexa" => new FlexaProtocolHandlerV1(),
                "Mezzo" => new MezzoProtocolHanlder(),
                _ => null
            };
            if (handler != null)
            {
                m_communication.ProtocolManager.Add(handler);
            }

            if (parts.Length == 2 && !IPAddress.TryParse(parts[1], out _))
            {
                m_communication.AddLinkManager(new SerialLinkManager(parts[1]));
                return;
            }

            var addresses = parts.Length == 2 ? new[] { IPAddress.Parse(parts[1]) }
                : CommunicationManager.GetAvailableNetworkInterfaces().SelectMany(CommunicationManager.GetAddressInformations).Select(a => a.Address);
            foreach (var address in addresses)
            {
                LinkManager manager = parts[0] switch
                {
                    "Mezzo" => new UdpLinkManager(new IPEndPoint(address, 0), UDP_REMOTE_PORT),
                    "Nota" or "Http" => new HttpLinkManager(new IPEndPoint(address, 0), HTTP_REMOTE_PORT),
                    "Flexa" => new ZmqLinkManager(address),
                    _ => null
                };
                if (manager == null)
                {
                    LogManager.WriteWarning($"Unknown interface '{activeInterface}'");
                    return;
                }
                m_communication.AddLinkManager(manager);
            }
        }

        /// <summary>
        /// Starts the cloud bridge and the collectors (Bootstrapper.Cloud.cs).
        /// </summary>
        partial void startCloud(PIoCServiceProvider serviceProvider);

        partial void blinkDevice(string deviceId, ref bool? result);

        partial void updateDeviceFirmware(string deviceId, string firmwareUrl, ref bool? result);

        partial void unlinkDevice(string deviceId, ref bool? result);

        private void configureLogs()
        {
            var settings = m_settings.LogManager;
            var writerManager = new LogWriterManager { GlobalFilter = settings.LogLevel };

            if (settings.Console.Enabled)
            {
                var writer = new ConsoleLogWriter();
                if (settings.Console.LogLevel is { } consoleLevel)
                {
                    writer.Filter = consoleLevel;
                }
                writerManager.Add(writer);
            }

            if (settings.File.Enabled)
            {
                var writer = new TextFileLogWriter(Path.Combine(m_appDataPath, "Logs", "gateway.log"));
                if (settings.File.LogLevel is { } fileLevel)
                {
                    writer.Filter = fileLevel;
                }
                writerManager.Add(writer);
            }

            LogManager.DeepNetworkTrace = settings.DeepNetworkTrace;
            LogManager.Configure(writerManager);
        }

        /// <summary>
        /// Null means the device commands are not available; false that the device refused or
        /// was not found (the cloud part prints why).
        /// </summary>
        private static void reportDeviceCommand(string action, string deviceId, bool? result)
        {
            Console.WriteLine(result switch
            {
                true => $"{action} of device '{deviceId}' done",
                false => $"{action} of device '{deviceId}' failed",
                null => $"{action}: device collection is not available"
            });
        }

        public void Blink(string deviceId)
        {
            bool? result = null;
            blinkDevice(deviceId, ref result);
            reportDeviceCommand("Blink", deviceId, result);
        }

        public void UpdateFirmware(string deviceId, string firmwareUrl)
        {
            bool? result = null;
            updateDeviceFirmware(deviceId, firmwareUrl, ref result);
            reportDeviceCommand("Firmware update", deviceId, result);
        }

        public void Unlink(string deviceId)
        {
            bool? result = null;
            unlinkDevice(deviceId, ref result);
            reportDeviceCommand("Unlink", deviceId, result);
        }

        public void SaveConfig()
        {
            File.WriteAllText(m_settingsPath, JsonConvert.SerializeObject(m_settings, Formatting.Indented));
            Console.WriteLine($"Configuration saved to '{m_settingsPath}'");
        }

        /// <summary>
        /// Puts every section back to its default in the shared settings instance and saves it.
        /// </summary>
        public void ResetConfigToDefault()
        {
            var defaults = new AppSettings();
            m_settings.CloudBridge = defaults.CloudBridge;
            m_settings.CommunicationManager = defaults.CommunicationManager;
            m_settings.Console = defaults.Console;
            m_settings.DeployManager = defaults.DeployManager;
            m_settings.EntityCollectorsManager = defaults.EntityCollectorsManager;
            m_settings.EntityModelsManager = defaults.EntityModelsManager;
            m_settings.LogManager = defaults.LogManager;
            m_settings.SecurityManager = defaults.SecurityManager;
            m_settings.SystemManager = defaults.SystemManager;
            SaveConfig();
        }

        public void ListRemoteEntities()
        {
            var entities = m_communication.RemoteEntities;
            if (entities.Count == 0)
            {
                Console.WriteLine("No entity discovered");
                return;
            }

            foreach (var entity in entities)
            {
                Console.WriteLine($"{entity.UniqueId} model {entity.ModelId} serial {entity.SerialNumber} on {entity.CommunicationId} ({(entity.IsConnected ? "connected" : "disconnected")})");
            }
        }

        public void ClearRemoteEntities()
        {
            int removed = m_communication.RemoteEntities.Count(entity => m_communication.RemoveRemoteEntity(entity.UniqueId, false));
            Console.WriteLine($"{removed} entities removed");
        }

        public void ForceDiscovery()
        {
            m_communication.Discovery();
            Console.WriteLine("Discovery started");
        }

        public void Dispose()
        {
            m_communication?.Stop();
            m_deployManager?.Dispose();
            m_securityManager?.Dispose();
            LogManager.WriterManager.Flush();
        }
    }
}
