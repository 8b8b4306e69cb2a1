// Stand-in for the gateway's local system service, the host that CloudMonitorGateway's SystemManager is the client
// of: a host whose API the sources do not give. Its routes are named after SystemManager's methods.
// It listens on 127.0.0.1 at the SystemManager settings' URIs, given as arguments in this order:
//   SystemHttpUri (default http://127.0.0.1:5055/), UpdateServerUri (http://127.0.0.1:7065/),
//   WebrtcSignalingUri (http://127.0.0.1:11080/)
// and serves, from its own state (the machine's name and network, what the gateway set):
//   GET  {system}system/deviceinfo | devicefaults | networkdata | gatewayupdatedata | projectid
//   GET  {system}system/telemetryperiod | metricsperiod | cloudconnectionstatus
//   POST {system}system/telemetryperiod | metricsperiod {"Period"}, cloudconnectionstatus {"Connected"},
//        powerredundancywarningenable {"Enable"}, projectid {"ProjectId"}, blink, unlink,
//        commandfailed, commandsucceeded
//   POST {update}update {"Firmware"}   the firmware url is taken for the gateway's update
//   POST {signaling}offer {"Description", "IceServers"}   answers the description of the answer
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

var systemUri = args.Length > 0 ? args[0] : "http://127.0.0.1:5055/";
var updateUri = args.Length > 1 ? args[1] : "http://127.0.0.1:7065/";
var signalingUri = args.Length > 2 ? args[2] : "http://127.0.0.1:11080/";

static string prefix(string uri) => uri.EndsWith('/') ? uri : uri + "/";

var state = new JsonObject
{
    ["ProjectId"] = null,
    ["TelemetryPeriod"] = 60,
    ["MetricsPeriod"] = 300,
    ["CloudConnected"] = false,
    ["PowerRedundancyWarningEnable"] = 0,
    ["LastCommandFailed"] = false,
    ["Blinks"] = 0,
    ["Firmware"] = null
};

// The machine's first running interface that is not the loopback, with its IPv4 address and gateway.
static (string? Ip, string? Mac, string? Gw) network()
{
    foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
    {
        if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
            continue;
        var properties = nic.GetIPProperties();
        var ip = properties.UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address;
        if (ip == null)
            continue;
        var gw = properties.GatewayAddresses.FirstOrDefault(g => g.Address.AddressFamily == AddressFamily.InterNetwork)?.Address;
        return (ip.ToString(), string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))), gw?.ToString());
    }

    return (null, null, null);
}

using var listener = new HttpListener();
foreach (var uri in new[] { systemUri, updateUri, signalingUri })
{
    var root = new Uri(prefix(uri));
    listener.Prefixes.Add($"http://127.0.0.1:{root.Port}{root.AbsolutePath}");
    listener.Prefixes.Add($"http://localhost:{root.Port}{root.AbsolutePath}");
}
listener.Start();
Console.WriteLine($"Gateway system service stand-in listening on {systemUri}, {updateUri}, {signalingUri}");

string systemPath = new Uri(prefix(systemUri)).AbsolutePath + "system/";
string updatePath = new Uri(prefix(updateUri)).AbsolutePath + "update";
string offerPath = new Uri(prefix(signalingUri)).AbsolutePath + "offer";

while (true)
{
    var context = await listener.GetContextAsync();
    var request = context.Request;
    var path = request.Url!.AbsolutePath;
    int port = request.Url.Port;
    JsonNode? body = null;
    if (request.HasEntityBody)
    {
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        var text = await reader.ReadToEndAsync();
        try { body = text.Length > 0 ? JsonNode.Parse(text) : null; } catch (JsonException) { }
    }

    int status = 200;
    JsonNode? reply = new JsonObject();
    lock (state)
    {
        string route = path.StartsWith(systemPath) && port == new Uri(prefix(systemUri)).Port ? path[systemPath.Length..].TrimEnd('/') : "";
        if (request.HttpMethod == "GET")
        {
            switch (route)
            {
                case "deviceinfo":
                    var (_, mac, _) = network();
                    reply = new JsonObject
                    {
                        ["UniqueId"] = $"{Environment.MachineName}|{mac}",
                        ["Serial"] = Environment.MachineName,
                        ["ModelId"] = "Gateway",
                        ["Name"] = Environment.MachineName,
                        ["FirmwareVersion"] = Environment.OSVersion.VersionString,
                        ["ProjectId"] = state["ProjectId"]?.GetValue<string>(),
                        ["PoEType"] = 0,
                        ["Standby"] = false
                    };
                    break;
                case "devicefaults":
                    reply = new JsonObject { ["LastCommandFailed"] = state["LastCommandFailed"]!.GetValue<bool>() };
                    break;
                case "networkdata":
                    var (ip, nicMac, gw) = network();
                    reply = new JsonObject { ["Ip"] = ip, ["Mac"] = nicMac, ["Gw"] = gw };
                    break;
                case "gatewayupdatedata":
                    reply = new JsonObject { ["PoE"] = 0, ["PowerRedundancyWarning"] = state["PowerRedundancyWarningEnable"]!.GetValue<int>(), ["UsbC"] = 0 };
                    break;
                case "projectid":
                    reply = new JsonObject { ["ProjectId"] = state["ProjectId"]?.GetValue<string>() };
                    break;
                case "telemetryperiod":
                    reply = new JsonObject { ["Period"] = state["TelemetryPeriod"]!.GetValue<int>() };
                    break;
                case "metricsperiod":
                    reply = new JsonObject { ["Period"] = state["MetricsPeriod"]!.GetValue<int>() };
                    break;
                case "cloudconnectionstatus":
                    reply = new JsonObject { ["Connected"] = state["CloudConnected"]!.GetValue<bool>() };
                    break;
                default:
                    status = 404;
                    break;
            }
        }
        else if (request.HttpMethod == "POST")
        {
            switch (route)
            {
                case "telemetryperiod" or "metricsperiod" when (body?["Period"] is JsonValue period && period.TryGetValue(out int seconds) && seconds > 0):
                    state[route == "telemetryperiod" ? "TelemetryPeriod" : "MetricsPeriod"] = seconds;
                    break;
                case "cloudconnectionstatus" when (body?["Connected"] is JsonValue connected && connected.TryGetValue(out bool isConnected)):
                    state["CloudConnected"] = isConnected;
                    break;
                case "powerredundancywarningenable" when (body?["Enable"] is JsonValue enable && enable.TryGetValue(out int value) && value is 0 or 1):
                    state["PowerRedundancyWarningEnable"] = value;
                    break;
                case "projectid":
                    state["ProjectId"] = body?["ProjectId"]?.GetValue<string>();
                    break;
                case "blink":
                    state["Blinks"] = state["Blinks"]!.GetValue<int>() + 1;
                    Console.WriteLine("Blink");
                    break;
                case "unlink":
                    state["ProjectId"] = null;
                    break;
                case "commandfailed" or "commandsucceeded":
                    state["LastCommandFailed"] = route == "commandfailed";
                    break;
                case "" when (path == updatePath && port == new Uri(prefix(updateUri)).Port && body?["Firmware"] is JsonValue firmware && Uri.TryCreate(firmware.GetValue<string>(), UriKind.Absolute, out _)):
                    state["Firmware"] = firmware.GetValue<string>();
                    status = 202;
                    Console.WriteLine($"Firmware update from {state["Firmware"]}");
                    break;
                case "" when (path == offerPath && port == new Uri(prefix(signalingUri)).Port && body?["Description"] is JsonValue description):
                    // No WebRTC peer runs here: the answer takes the offer's session description back.
                    reply = new JsonObject { ["type"] = "answer", ["sdp"] = description.GetValue<string>() };
                    break;
                default:
                    status = route.Length == 0 ? 404 : 400;
                    break;
            }
        }
        else
        {
            status = 405;
        }
    }

    var bytes = Encoding.UTF8.GetBytes(status < 300 ? reply?.ToJsonString() ?? "{}" : "");
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    await context.Response.OutputStream.WriteAsync(bytes);
    context.Response.Close();
}
