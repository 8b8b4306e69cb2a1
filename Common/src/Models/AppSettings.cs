namespace Common.Models
{
    using Common.Enums;

    using Newtonsoft.Json;

    /// <summary>
    /// Models the app.settings.json data
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Gets or sets the websocket server port (if the current device type is a server, this is the local port the server should listen on).
        /// </summary>
        [JsonProperty("serverPort")]
        public int ServerPort { get; set; }

        /// <summary>
        /// Gets or sets the websocket server port of other devices in a configuration (all the Fallback Servers, Amplifiers, and Wallmounts should
        /// use the same websocket server port).
        /// </summary>
        [JsonProperty("websocketServerPort")]
        public int WebsocketServerPort { get; set; }

        /// <summary>
        /// Gets or sets the device type (Amplifier, Wallmount, Server, or Fallback).
        /// </summary>
        [JsonProperty("deviceType")]
        public DeviceTypeEnum DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the CUI REPL server port (to accept commands from a telnet client)
        /// </summary>
        [JsonProperty("telnetServerPort")]
        public int TelnetServerPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the CUI telnet server is available. This should be false for outward facing devices.
        /// </summary>
        [JsonProperty("telnetREPLServerAvailable")]
        public bool TelnetREPLServerAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not writing logs to file is enabled.
        /// </summary>
        [JsonProperty("logFileEnabled")]
        public bool LogFileEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to write all logs to the file if enabled
        /// </summary>
        [JsonProperty("debugLogEnabled")]
        public bool DebugLogEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not to send a device discovery broadcast packet upon startup.
        /// </summary>
        [JsonProperty("enableSelfDiscovery")]
        public bool EnableSelfDiscovery { get; set; } 

        /// <summary>
        /// Gets or sets the service server port (use this port to communicate with the service server remotely).
        /// </summary>
        [JsonProperty("serviceServerPort")]
        public int ServiceServerPort { get; set; } 
    }
}
