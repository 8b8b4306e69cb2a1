/*
 * Translates InstSys commands into HTTP requests to a device's engine-parameter and network
 * endpoints, and turns the HTTP responses and websocket meter messages back into operations. The
 * constructor pairs each command type with a builder that yields one HttpOutgoingMessage to the
 * remote entity's InstSysServerPort. It also pairs each method-and-path id with a parser that
 * reads the incoming message and yields accept, reject or value operations. Keys go out through
 * ToVerso and come back through ToArmonia, and any key without a mapping is dropped. The only
 * shared state is the serializer settings used for request bodies, while responses are parsed with
 * Json.NET defaults.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Verso;
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Audio.Protocols.Http4221.Messages;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso.Requests;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Messages;
using DalroVio.WebSDK.Responses;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Command = DalroVio.Entities.Command;
using AudioValuesCommon = DalroVio.Audio.Common.Verso;
using CoreOperations = DalroVio.Audio.Common.Operations;

namespace DalroVio.Audio.Protocols.Http4221;

public class VersoProtocolHandler : HttpProtocolHandler
{
    /// <summary>
    /// Holds the device paths and the handler ids built from them; ids come from
    /// HttpRequests.GetCommandId with both method and path, so GET and PUT on the same path get
    /// distinct handlers.
    /// </summary>
    internal static class Api
    {
        public const string ENGINE_PARAMS = "/engine/params";
        public const string METERS_WS = "/meters/ws";
        public const string NETWORK = "/network";

        public static string GetEngineParams => HttpRequests.GetCommandId(HttpMethod.Get, ENGINE_PARAMS);
        public static string GetNetwork => HttpRequests.GetCommandId(HttpMethod.Get, NETWORK);
        public static string PutEngineParams => HttpRequests.GetCommandId(HttpMethod.Put, ENGINE_PARAMS);
        public static string PutNetwork => HttpRequests.GetCommandId(HttpMethod.Put, NETWORK);

        /// <summary>
        /// Websocket message ids are built from the path alone, with no HTTP method.
        /// </summary>
        public static string WebsocketMeters => HttpLinkManager.GetWebsocketMessageId(METERS_WS);
    }

    /// <summary>
    /// Used only for serializing request bodies: properties become camelCase and null properties
    /// are left out of the JSON, so optional fields such as an unset NTP list are not sent at all.
    /// </summary>
    private readonly JsonSerializerSettings m_jsonSerializerSettings;

    public override string Name => "Verso protocol handler";
    public override int Version => 4;

    public VersoProtocolHandler()
    {
        m_jsonSerializerSettings = new()
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        // Command handlers cast the command to the type registered here, so each handler below
        // assumes it only receives its own command type.
        RegisterCommand(typeof(AudioValuesCommon.Commands.SetValuesCommand), HandleSetValuesCommand);
        RegisterCommand(typeof(AudioValuesCommon.Commands.GetValuesCommand), HandleGetValuesCommand);
        RegisterCommand(typeof(AudioValuesCommon.Commands.GetNetworkingConfigurationCommand), HandleGetNetworkingConfigurationCommand);
        RegisterCommand(typeof(AudioValuesCommon.Commands.SetNetworkingConfigurationCommand), HandleSetNetworkingConfigurationCommand);

        // Response parsers are keyed by the same ids the Api class derives, so the method and path
        // of a request select which parser reads its reply.
        RegisterHttpOperation(Api.GetEngineParams, HandleGetValuesOperation);
        RegisterHttpOperation(Api.PutEngineParams, HandleSetValuesOperation);
        RegisterHttpOperation(Api.GetNetwork, HandleGetNetworkingConfigurationOperation);
        RegisterHttpOperation(Api.PutNetwork, HandleSetNetworkingConfigurationOperation);

        RegisterHttpOperation(Api.WebsocketMeters, HandleMetersWebSocketOperation);
    }

    #region Command Handlers: Request (InstSys -> Device), Responses (Device -> InstSys)

    /// <summary>
    /// The request carries no body and uses nothing from the command, because the device returns
    /// its whole network configuration.
    /// </summary>
    protected IEnumerable<OutgoingMessage> HandleGetNetworkingConfigurationCommand(ConversionContext context, Command command)
    {
        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Get, Api.NETWORK);
    }

    protected IEnumerable<Operation> HandleGetNetworkingConfigurationOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        // A non-200 status rejects before any parsing, so error bodies are never read as data.
        if (incoming.StatusCode != HttpStatusCode.OK)
        {
            yield return new CoreOperations.ReportReject($"Status {incoming.StatusCode}");
            yield break;
        }

        // A JSON null body deserializes to null and is rejected next; a body without a result
        // object is rejected separately below.
        var response = JsonConvert.DeserializeObject<BaseResponse<GetNetworkResponse>>(incoming.JsonContent);
        if (response is null)
        {
            yield return new CoreOperations.ReportReject($"Invalid json: {incoming.JsonContent}");
            yield break;
        }

        if (response.Result is null)
        {
            yield return new CoreOperations.ReportReject($"Missing result in json: {incoming.JsonContent}");
            yield break;
        }

        var op = new AudioValuesCommon.Operations.GetNetworkingConfigurationOperation();

        // ethernet 0
        var newEth0 = response.Result.Interfaces.FirstOrDefault(x => x.Id == 0);
        // Interface id 0 fills Eth0 and id 1 fills Enp1S0; only interface 1 is given the DNS list,
        // whose strings are passed through IPAddress.TryParse via SelectWhere.
        if (newEth0 != null) op.Eth0 = newEth0.ToNetInterfaceSettings();

        // ethernet 1
        var newEth1 = response.Result.Interfaces.FirstOrDefault(x => x.Id == 1);
        if (newEth1 != null) op.Enp1S0 = newEth1.ToNetInterfaceSettings(response.Result.Dns.SelectWhere<string, IPAddress>(IPAddress.TryParse).ToList());

        // NTP
        if (response.Result.Ntp.Any()) op.NTP = string.Join(' ', response.Result.Ntp);


        // Rejects only when nothing usable came back: no interface 0, no interface 1 and an empty
        // NTP list. A non-empty NTP list is joined with single spaces, so ["a","b"] becomes "a b".
        if (op.Eth0 is null && op.Enp1S0 is null && op.NTP is null)
        {
            yield return new CoreOperations.ReportReject($"Invalid response: {incoming.JsonContent}");
            yield break;
        }

        yield return op;
    }

    protected IEnumerable<OutgoingMessage> HandleGetValuesCommand(ConversionContext context, Command command)
    {
        var getVersoValuesCommand = (AudioValuesCommon.Commands.GetValuesCommand)command;

        var requestValues = new List<string>();
        foreach (var k in getVersoValuesCommand.Keys)
        {
            // Keys are lower-cased before mapping, and keys with no Verso name are skipped
            // silently. If none map, the request still goes out with an empty list.
            var versoKey = k.ToLowerInvariant().ToVerso();
            if (versoKey is null) continue;

            requestValues.Add(versoKey);
        }

        // The requested parameter names travel as a JSON body on a GET request.
        var reqBody = JsonConvert.SerializeObject(new GetEngineParamsRequest(requestValues), m_jsonSerializerSettings);

        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Get, Api.ENGINE_PARAMS)
        {
            Content = new StringContent(reqBody, Encoding.UTF8, "application/json"),
        };
    }

    protected IEnumerable<Operation> HandleGetValuesOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        if (incoming.StatusCode != HttpStatusCode.OK)
        {
            yield return new CoreOperations.ReportReject($"Status {incoming.StatusCode}");
            yield break;
        }

        var response = JsonConvert.DeserializeObject<GetEngineParamsResponse>(incoming.JsonContent);
        if (response is null)
        {
            yield return new CoreOperations.ReportReject($"Invalid json: {incoming.JsonContent}");
            yield break;
        }

        // An empty Params collection is a reject rather than an empty success.
        if (response.Params.Count == 0)
        {
            yield return new CoreOperations.ReportReject($"Empty response");
            yield break;
        }

        var op = new AudioValuesCommon.Operations.GetValuesOperation();
        // Loop on keys
        foreach (var (jsonKey, versoValue) in response.Params)
        {
            // Only the unwrapped Value of each VersoValue is kept.
            var value = versoValue.Value;

            // Convert and set the key into the classic dictionary
            var armoniaKey = jsonKey.ToArmonia();
            if (armoniaKey is null) continue;

            op.Values.Add(armoniaKey, value);
        }

        // Rejects when every returned key failed to map, even though the device answered with
        // parameters.
        if (op.Values.Count == 0)
        {
            yield return new CoreOperations.ReportReject($"No values handled");
            yield break;
        }

        yield return op;
    }

    /// <summary>
    /// Websocket pushes carry no status code, and nothing here reports a reject. A null message, or
    /// one with none of the three sections, yields no operation. Each section that is present
    /// yields its own operation, in the order slow, fast, notification, so one message can produce
    /// up to three operations.
    /// </summary>
    protected IEnumerable<Operation> HandleMetersWebSocketOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        var meter = JsonConvert.DeserializeObject<VersoMetersResponse>(incoming.JsonContent);
        if (meter is null || (meter.FastMeter is null && meter.SlowMeter is null && meter.Notification is null)) yield break;

        // Meter keys are flat dotted names looked up in the section dictionaries.
        const string K_SYS_METERS__CPU_LOAD_AVG = "sysmeters.cpuloadavg";
        const string K_SYS_METERS__TEMP0 = "sysmeters.temp0";
        const string K_SYS_METERS__TEMP0_PERC = "sysmeters.temp0Perc";
        const string K_NETMAN__INTERFACES_0_LINK = "netmanager.interfacesMeter.0.link";
        const string K_NETMAN__INTERFACES_1_LINK = "netmanager.interfacesMeter.1.link";
        const string K_DEVICE__CLOUD_CONNECTION_LINK = "devicedata.#data#.cloudConnectionStatus";
        const string K_HW_GPIO__POE = "hwgpio.PoE";
        const string K_HW_GPIO__USB = "hwgpio.USB-C";
        const string K_ALARMS__HARDWARE = "alarms.hardwareFault";
        const string K_ALARMS__POWER_REDUNDANCY_WARNING = "alarms.powerRedundancyWarning";
        const string K_ALARMS__HIGH_TEMPERATURE = "alarms.highTemperature";
        const string K_ALARMS__BACKUP_FAULT = "alarms.backupFault";

        if (meter.SlowMeter is not null)
        {
            var op = new AudioValuesCommon.Operations.SlowMeterOperation();

            // A field is set only when its key is present and its value converts to the expected
            // type; otherwise the operation keeps its default for that field.
            if (meter.SlowMeter.TryGetValue(K_SYS_METERS__CPU_LOAD_AVG, out var value) && value.TryGet<double>(out var cpuLoadAvg))
                op.System.CpuLoadAvg = cpuLoadAvg;

            if (meter.SlowMeter.TryGetValue(K_SYS_METERS__TEMP0, out value) && value.TryGet<double>(out var temp0))
                op.System.Temp0 = temp0;

            if (meter.SlowMeter.TryGetValue(K_SYS_METERS__TEMP0_PERC, out value) && value.TryGet<double>(out var temp0Percentage))
                op.System.Temp0Percentage = temp0Percentage;

            if (meter.SlowMeter.TryGetValue(K_NETMAN__INTERFACES_0_LINK, out value) && value.TryGet<bool>(out var cableConnected))
                op.Network.Eth0.CableConnected = cableConnected;

            if (meter.SlowMeter.TryGetValue(K_NETMAN__INTERFACES_1_LINK, out value) && value.TryGet<bool>(out cableConnected))
                op.Network.Eth1.CableConnected =  cableConnected;

            // The cloud connection flag is stored on Eth1 together with that interface's cable
            // link state.
            if (meter.SlowMeter.TryGetValue(K_DEVICE__CLOUD_CONNECTION_LINK, out value) && value.TryGet<bool>(out var cloudConnected))
                op.Network.Eth1.CloudConnected = cloudConnected;

            if (meter.SlowMeter.TryGetValue(K_ALARMS__HARDWARE, out value) && value.TryGet<bool>(out var hardwareFault))
                op.Alarms.HardwareFault = hardwareFault;

            if (meter.SlowMeter.TryGetValue(K_ALARMS__POWER_REDUNDANCY_WARNING, out value) && value.TryGet<bool>(out var powerRedundancyWarning))
                op.Alarms.PowerRedundancyWarning = powerRedundancyWarning;

            if (meter.SlowMeter.TryGetValue(K_ALARMS__HIGH_TEMPERATURE, out value) && value.TryGet<bool>(out var highTemperature))
                op.Alarms.HighTemperature = highTemperature;

            if (meter.SlowMeter.TryGetValue(K_ALARMS__BACKUP_FAULT, out value) && value.TryGet<bool>(out var backupFault))
                op.Alarms.BackupFault = backupFault;

            yield return op;
        }

        if (meter.FastMeter is not null)
        {
            var op = new AudioValuesCommon.Operations.FastMeterOperation();

            // The fast meter carries only the PoE and USB-C GPIO flags, each set under the same
            // present-and-convertible rule as the slow meter.
            if (meter.FastMeter.TryGetValue(K_HW_GPIO__POE, out var value) && value.TryGet<bool>(out var pOEStatus))
                op.HwGpio.PoEStatus = pOEStatus;

            if (meter.FastMeter.TryGetValue(K_HW_GPIO__USB, out value) && value.TryGet<bool>(out var uSBCStatus))
                op.HwGpio.UsbCStatus = uSBCStatus;

            yield return op;
        }


        // Notifications use the same key mapping as HandleGetValuesOperation, but an empty result
        // yields nothing instead of a reject.
        if (meter.Notification is not null)
        {
            var op = new AudioValuesCommon.Operations.GetValuesOperation();
            // Loop on keys
            foreach (var (jsonKey, versoValue) in meter.Notification)
            {
                var value = versoValue.Value;

                // Convert and set the key into the classic dictionary
                var armoniaKey = jsonKey.ToArmonia();
                if (armoniaKey is null) continue;

                op.Values.Add(armoniaKey, value);
            }

            if (op.Values.Count > 0)
                yield return op;
        }
    }

    protected IEnumerable<OutgoingMessage> HandleSetNetworkingConfigurationCommand(ConversionContext context, Command command)
    {
        var setCmd = (AudioValuesCommon.Commands.SetNetworkingConfigurationCommand)command;

        var interfaces = new List<PutNetworkRequest.NetInterface>();
        // Each configured interface becomes an entry with its fixed id (0 or 1), its addressing
        // mode cast to int, and its addresses as strings or null. The DNS list is null when Dns is
        // null and is otherwise built from DnsServers.
        if (setCmd.Eth0 != null)
            interfaces.Add(new(0, (int)setCmd.Eth0.AddressingConfiguration, setCmd.Eth0.Ip?.ToString(), setCmd.Eth0.SubnetMask?.ToString(), setCmd.Eth0.Gateway?.ToString(), setCmd.Eth0.Dns == null ? null : setCmd.Eth0.DnsServers.Select(x => x.ToString()).ToList()));
        if (setCmd.Enp1S0 != null)
            interfaces.Add(new(1, (int)setCmd.Enp1S0.AddressingConfiguration, setCmd.Enp1S0.Ip?.ToString(), setCmd.Enp1S0.SubnetMask?.ToString(), setCmd.Enp1S0.Gateway?.ToString(), setCmd.Enp1S0.Dns == null ? null : setCmd.Enp1S0.DnsServers.Select(x => x?.ToString()).ToList()));

        // The interface list becomes null when neither interface is set, so with
        // NullValueHandling.Ignore the field disappears from the body. NTP is split on spaces with
        // empty entries removed, so "a  b" becomes ["a","b"].
        var reqBody = JsonConvert.SerializeObject(new PutNetworkRequest(interfaces.Count > 0 ? interfaces : null, setCmd.NTP == null ? null : setCmd.NTP.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList()), m_jsonSerializerSettings);

        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Put, Api.NETWORK)
        {
            Content = new StringContent(reqBody, Encoding.UTF8, "application/json"),
        };
    }

    protected IEnumerable<Operation> HandleSetNetworkingConfigurationOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        // The body is parsed before the status check so that a device error message can be used as
        // the reject text.
        var response = JsonConvert.DeserializeObject<BaseResponse>(incoming.JsonContent);
        // Only a 200 status together with Code 0 accepts. A null response gives a null Code, which
        // is not 0, so it rejects with the status text.
        if (incoming.StatusCode != HttpStatusCode.OK || response?.Code != 0)
        {
            yield return new CoreOperations.ReportReject(response?.Message ?? $"Status {incoming.StatusCode}");
            yield break;
        }

        // Any "set" is successful, so return it
        yield return new CoreOperations.ReportAccept();
    }

    protected IEnumerable<OutgoingMessage> HandleSetValuesCommand(ConversionContext context, Command command)
    {
        var setVersoValuesCommand = (AudioValuesCommon.Commands.SetValuesCommand)command;

        var values = new Dictionary<string, VersoValue>();
        foreach (var (armoniaKey, armoniaValue) in setVersoValuesCommand.Values)
        {
            // Unlike the get path, keys are mapped without lower-casing. A pair is dropped when
            // its key has no Verso name or when VersoValue.From cannot convert its value.
            if (armoniaKey.ToVerso() is not { } key) continue;
            if (VersoValue.From(armoniaValue) is not { } value) continue;

            // Dictionary.Add throws ArgumentException if two input keys map to the same Verso key.
            values.Add(key, value);
        }

        // The body is sent even if every pair was dropped, leaving an empty parameter set.
        var reqBody = JsonConvert.SerializeObject(new PutEngineParamsRequest(values), m_jsonSerializerSettings);

        yield return new HttpOutgoingMessage(context.GetUniqueMessageId(), context.RemoteEntity.InstSysServerPort, HttpMethod.Put, Api.ENGINE_PARAMS)
        {
            Content = new StringContent(reqBody, Encoding.UTF8, "application/json"),
        };
    }

    protected IEnumerable<Operation> HandleSetValuesOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
    {
        // A non-200 status rejects without reading the body.
        if (incoming.StatusCode != HttpStatusCode.OK)
        {
            yield return new CoreOperations.ReportReject($"Status {incoming.StatusCode}");
            yield break;
        }

        // A JSON null body deserializes to null and is rejected with the raw content in the
        // message.
        var response = JsonConvert.DeserializeObject<PutEngineParamsResponse>(incoming.JsonContent);
        if (response is null)
        {
            yield return new CoreOperations.ReportReject($"Invalid json: {incoming.JsonContent}");
            yield break;
        }

        // Any "set" is successful, so return it
        if (response.Skipped.Count == 0)
            yield return new CoreOperations.ReportAccept();
        else
            yield return new CoreOperations.ReportReject($"Keys not written {string.Join(',',response.Skipped.Keys)}");
    }
    #endregion
}
