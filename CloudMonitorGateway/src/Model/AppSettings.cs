/*
 * Holds the gateway's settings as a tree of plain classes, with one nested settings class per
 * section. Each section is exposed through a top-level property that starts as a new instance
 * carrying the defaults written here. Every property has a public setter, so the object can be
 * filled from a configuration file. The console program reads it for display and writes log levels
 * into it.
 */
using System.Collections.Generic;
using CloudMonitorGateway.Managers;
using DalroVio.Diagnostics.Logging;

namespace CloudMonitorGateway.Model
{
    // Those property name must match the configuration file name to be sure the configuration can be loaded
    public class AppSettings
    {
        public AppSettings()
        {

        }

        public class CloudBridgeSettings
        {
            public string ApiRoot { get; set; } = "https://apigateway.example/api/";
            /// <summary>
            /// These paths start with %appdata%, an environment-variable token kept here as literal
            /// text; expanding it is left to the code that reads the setting.
            /// </summary>
            public string IoTIvPath { get; set; } = "%appdata%/key_iv.bin";
            public string IoTManifestPath { get; set; } = "%appdata%/manifest.json";

            /// <summary>
            /// 10_485_760 is 10 × 1024 × 1024.
            /// </summary>
            public long MaxHistorySize { get; set; } = 10_485_760; // 10 Mega Bytes
        }

        /// <summary>
        /// Starts with an empty interface list, so no interface is listed as active unless the
        /// configuration names one.
        /// </summary>
        public class CommunicationManagerSettings
        {
            /// <summary>
            /// List of available interface in config file, it's case sensitive! (the format is "Mezzo@/dev/ttyAMA3", "Nota", "Http")
            /// </summary>
            public List<string> ActiveInterfaces { get; set; } = new();
        }

        public class ConsoleSettings
        {
            /// <summary>
            /// Has no initializer, so it defaults to false.
            /// </summary>
            public bool Enabled { get; set; }
        }

        public class DeployManagerSettings
        {
            public string DeployFilePath { get; set; } = "%appdata%/deploy.json";
        }

        /// <summary>
        /// The two strategy enums have no initializer and so start at their zero value. The
        /// polling, fast meter and slow meter intervals all share the default of 2000.
        /// </summary>
        public class EntityCollectorsManagerSettings
        {
            /// <summary>
            /// Collection rate in milliseconds
            /// </summary>
            public int CollectionInterval { get; set; } = 5000;

            /// <summary>
            /// Discovery rate in milliseconds
            /// </summary>
            public int DiscoveryInterval { get; set; } = 30000;

            /// <summary>
            /// Polling strategy
            /// </summary>
            public EntityCollectorsManager.PollStrategy PollingStrategy { get; set; }

            /// <summary>
            /// Polling rate in milliseconds
            /// </summary>
            public int PollingInterval { get; set; } = 2000;

            /// <summary>
            /// Fast meter collection rate in milliseconds
            /// </summary>
            public int FastMeterInterval { get; set; } = 2000;

            /// <summary>
            /// Slow meter collection rate in milliseconds
            /// </summary>
            public int SlowMeterInterval { get; set; } = 2000;

            /// <summary>
            /// Public event strategy
            /// </summary>
            public EntityCollectorsManager.ZmqPubEventStrategy ZmqPublicEventStrategy { get; set; }
        }

        public class EntityModelsManagerSettings
        {
            /// <summary>
            /// 1_000 * 60 * 60 evaluates to 3,600,000.
            /// </summary>
            public int UpdateInterval { get; set; } = 1_000 * 60 * 60;
        }

        public class LogManagerSettings
        {
            /// <summary>
            /// Console and File start as separate instances, so changing one section's level, as
            /// the log command does, leaves the other untouched.
            /// </summary>
            public LogWriterConsoleSettings Console { get; set; } = new();

            public bool DeepNetworkTrace { get; set; }

            public LogWriterSettings File { get; set; } = new();

            /// <summary>
            /// Defaults to the same 0xFFFF mask that the console command 'log global all' sets.
            /// </summary>
            public LogMessageFilter LogLevel { get; set; } = (LogMessageFilter)0xFFFF;

            public class LogWriterSettings
            {
                public bool Enabled { get; set; } = true;

                /// <summary>
                /// Nullable and left null by default, unlike the global LogLevel; the log command
                /// assigns a value when a console or file level is set.
                /// </summary>
                public LogMessageFilter? LogLevel { get; set; }
            }

            /// <summary>
            /// Inherits Enabled and LogLevel and adds console formatting options; IncludeType has
            /// no initializer and defaults to false.
            /// </summary>
            public class LogWriterConsoleSettings : LogWriterSettings
            {
                public bool IncludeTimestamp { get; set; } = true;

                public bool IncludeType { get; set; }
                public bool UseColors { get; set; } = true;
            }
        }

        public class SecurityManagerSettings
        {
            public string PublicKeyPath { get; set; } = "%appdata%/rsa_pub.pem";
        }

        /// <summary>
        /// Each endpoint defaults to a localhost address.
        /// </summary>
        public class SystemManagerSettings
        {
            public string DeployServerUri { get; set; } = "http://localhost:5055";
            public string SystemHttpUri { get; set; } = "http://localhost:5055";
            public string SystemWebsocketUri { get; set; } = "ws://localhost:5055";
            public string UpdateServerUri { get; set; } = "https://localhost:7065";
            public string WebrtcSignalingUri { get; set; } = "http://localhost:11080";
        }

        public CloudBridgeSettings CloudBridge { get; set; } = new CloudBridgeSettings();
        public CommunicationManagerSettings CommunicationManager { get; set; } = new CommunicationManagerSettings();
        public ConsoleSettings Console { get; set; } = new ConsoleSettings();
        public DeployManagerSettings DeployManager { get; set; } = new DeployManagerSettings();
        public EntityCollectorsManagerSettings EntityCollectorsManager { get; set; } = new EntityCollectorsManagerSettings();
        public EntityModelsManagerSettings EntityModelsManager { get; set; } = new EntityModelsManagerSettings();
        public LogManagerSettings LogManager { get; set; } = new LogManagerSettings();
        public SecurityManagerSettings SecurityManager { get; set; } = new SecurityManagerSettings();
        public SystemManagerSettings SystemManager { get; set; } = new SystemManagerSettings();
    }
}
