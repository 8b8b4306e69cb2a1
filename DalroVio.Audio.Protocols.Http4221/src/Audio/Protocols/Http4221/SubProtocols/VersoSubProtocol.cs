/*
 * Translates generic audio commands into requests on an HTTP/JSON API at /engine/params and
 * /network, and translates replies and meters websocket messages back into operations. The
 * constructor registers four command handlers, each yielding one HTTP request with a camelCase
 * JSON body. It also registers five operation handlers, looked up by command id, that turn an
 * incoming message into values, accept or reject reports. Parameter keys pass through
 * VersoKeysConversionHelper in both directions, and keys it cannot map are dropped. Every handler
 * is an iterator, so its work runs only when the caller enumerates the result.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Verso;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Common.Verso.Operations;
using DalroVio.Audio.Protocols.Http4221.Messages;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso.Requests;
using DalroVio.Audio.Protocols.Http4221.Messages.Verso.Responses;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Messages;
using DalroVio.WebSDK.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;

namespace DalroVio.Audio.Protocols.Http4221.SubProtocols
{
    internal class VersoSubProtocol : SubProtocol
    {
        /// <summary>
        /// Holds the paths and the command ids built from them. The ids are the keys under which
        /// the operation handlers are registered, so an incoming message is routed by its method
        /// and path.
        /// </summary>
        public static class Api
        {
            public const string ENGINE_PARAMS = "/engine/params";
            public const string NETWORK = "/network";
            public const string METERS_WS = "/meters/ws";

            public static string GetEngineParams => HttpRequests.GetCommandId(HttpMethod.Get, ENGINE_PARAMS);
            public static string PutEngineParams => HttpRequests.GetCommandId(HttpMethod.Put, ENGINE_PARAMS);
            public static string GetNetwork => HttpRequests.GetCommandId(HttpMethod.Get, NETWORK);
            public static string PutNetwork => HttpRequests.GetCommandId(HttpMethod.Put, NETWORK);
            public static string WebsocketMeters => HttpLinkManager.GetWebsocketMessageId(METERS_WS);
        }

        /// <summary>
        /// Used only when serializing request bodies: property names become camelCase, and null
        /// properties are left out of the JSON, which is how optional fields are omitted. Replies
        /// are read with default Json.NET settings, not with these.
        /// </summary>
        private readonly JsonSerializerSettings m_jsonSerializerSettings;

        public VersoSubProtocol()
        {
            m_jsonSerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
            };

            // Command handlers are keyed by the command's exact runtime type.
            RegisterCommand(typeof(SetValuesCommand), HandleSetValuesCommand);
            RegisterCommand(typeof(GetValuesCommand), HandleGetValuesCommand);
            RegisterCommand(typeof(GetNetworkingConfigurationCommand), HandleGetNetworkingConfigurationCommand);
            RegisterCommand(typeof(SetNetworkingConfigurationCommand), HandleSetNetworkingConfigurationCommand);

            RegisterHttpOperation(Api.GetEngineParams, HandleGetValuesOperation);
            RegisterHttpOperation(Api.PutEngineParams, HandleSetValuesOperation);
            RegisterHttpOperation(Api.GetNetwork, HandleGetNetworkingConfigurationOperation);
            RegisterHttpOperation(Api.PutNetwork, HandleSetNetworkingConfigurationOperation);
            RegisterHttpOperation(Api.WebsocketMeters, HandleMetersWebSocketOperation);
        }

        #region Commands

        /// <summary>
        /// Sends a GET /network with no body, and the command's contents are not read. Because this
        /// is an iterator, the unique message id is taken only when the sequence is enumerated.
        /// </summary>
        protected IEnumerable<OutgoingMessage> HandleGetNetworkingConfigurationCommand(ConversionContext context, Command command)
        {
            yield return new HttpOutgoingMessage(
                context.GetUniqueMessageId(),
                context.RemoteEntity.InstSysServerPort,
                HttpMethod.Get, "/network");
        }

        protected IEnumerable<OutgoingMessage> HandleGetValuesCommand(ConversionContext context, Command command)
        {
            var set = (GetValuesCommand)command;

            var keys = new List<string>();
            // Keys are lower-cased before mapping, and keys with no Verso equivalent are dropped
            // silently. A set of only unknown keys still sends a request, with an empty key list.
            foreach (var key in set.Keys)
            {
                var versoKey = VersoKeysConversionHelper.ToVerso(key.ToLowerInvariant());
                if (versoKey != null)
                    keys.Add(versoKey);
            }

            var content = JsonConvert.SerializeObject(new GetEngineParamsRequest(keys), m_jsonSerializerSettings);

            // The key list travels as a JSON body on a GET request.
            yield return new HttpOutgoingMessage(
                context.GetUniqueMessageId(),
                context.RemoteEntity.InstSysServerPort,
                HttpMethod.Get, "/engine/params")
            { Content = new StringContent(content, Encoding.UTF8, "application/json") };
        }

        protected IEnumerable<OutgoingMessage> HandleSetNetworkingConfigurationCommand(ConversionContext context, Command command)
        {
            var set = (SetNetworkingConfigurationCommand)command;

            var interfaces = new List<PutNetworkRequest.NetInterface>();
            // Each present interface becomes one entry with a fixed id (eth0 is 0, enp1s0 is 1).
            // Its addressing mode is sent as the integer enum value and its addresses as strings.
            // Addresses left null are omitted by the serializer settings.
            if (set.Eth0 != null)
                // eth0 -> id = 0
                interfaces.Add(new PutNetworkRequest.NetInterface(
                    Id: 0,
                    Mode: (int)set.Eth0.AddressingConfiguration,
                    Ip: set.Eth0.Ip?.ToString(),
                    Netmask: set.Eth0.SubnetMask?.ToString(),
                    Gateway: set.Eth0.Gateway?.ToString(),
                    Dns: set.Eth0.Dns == null ? null : set.Eth0.DnsServers.Select(x => x.ToString()).ToList()));
            if (set.Enp1S0 != null)
                // enp1s0 -> id = 1
                interfaces.Add(new PutNetworkRequest.NetInterface(
                    Id: 1,
                    Mode: (int)set.Enp1S0.AddressingConfiguration,
                    Ip: set.Enp1S0.Ip?.ToString(),
                    Netmask: set.Enp1S0.SubnetMask?.ToString(),
                    Gateway: set.Enp1S0.Gateway?.ToString(),
                    Dns: set.Enp1S0.Dns == null ? null : set.Enp1S0.DnsServers.Select(x => x?.ToString()).ToList()));

            // With no interface given, null is sent instead of an empty list, so the property is
            // left out rather than written as an empty array. For NTP, "a.pool  b.pool" becomes
            // ["a.pool","b.pool"]: the doubled space adds no empty entry. A string of only spaces
            // yields an empty list rather than null.
            var optWriteInterfaces = interfaces.Count > 0 ? interfaces : null;
            // The NTP string is split on spaces, one list entry per server.
            var optWriteNtp = set.NTP == null ? null : set.NTP.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            var content = JsonConvert.SerializeObject(new PutNetworkRequest(optWriteInterfaces, optWriteNtp), m_jsonSerializerSettings);

            yield return new HttpOutgoingMessage(
                context.GetUniqueMessageId(),
                context.RemoteEntity.InstSysServerPort,
                HttpMethod.Put, "/network")
            { Content = new StringContent(content, Encoding.UTF8, "application/json") };
        }

        protected IEnumerable<OutgoingMessage> HandleSetValuesCommand(ConversionContext context, Command command)
        {
            var set = (SetValuesCommand)command;

            var values = new Dictionary<string, VersoValue>();
            // An entry is kept only when its key maps to a Verso key and its value converts
            // through VersoValue.From. Anything else is dropped, and keys are not lower-cased
            // here. If two source keys map to the same Verso key, Dictionary.Add throws.
            foreach (var (key, value) in set.Values)
            {
                var versoKey = VersoKeysConversionHelper.ToVerso(key);
                if (versoKey == null) continue;
                var versoValue = VersoValue.From(value);
                if (versoValue == null) continue;
                values.Add(versoKey, versoValue);
            }

            var content = JsonConvert.SerializeObject(new PutEngineParamsRequest(values), m_jsonSerializerSettings);

            yield return new HttpOutgoingMessage(
                context.GetUniqueMessageId(),
                context.RemoteEntity.InstSysServerPort,
                HttpMethod.Put, "/engine/params")
            { Content = new StringContent(content, Encoding.UTF8, "application/json") };
        }

        #endregion Commands

        #region Http Operations

        /// <summary>
        /// Produces one GetNetworkingConfigurationOperation, or a ReportReject when the status is
        /// not OK, the JSON does not parse, or the reply has no usable field.
        /// </summary>
        protected IEnumerable<Operation> HandleGetNetworkingConfigurationOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
        {
            if (incoming.StatusCode != HttpStatusCode.OK)
            {
                yield return new ReportReject($"Status {incoming.StatusCode}");
                yield break;
            }

            var response = JsonConvert.DeserializeObject<BaseResponse<GetNetworkResponse>>(incoming.JsonContent);
            if (response == null)
            {
                yield return new ReportReject("Invalid json: " + incoming.JsonContent);
                yield break;
            }

            var operation = new GetNetworkingConfigurationOperation();
            // Interfaces are matched by the same fixed ids used when writing (0 is eth0, 1 is
            // enp1s0), and any other id is ignored.
            var eth0 = response.Result.Interfaces.FirstOrDefault(x => x.Id == 0);
            if (eth0 != null)
                operation.Eth0 = eth0.ToNetInterfaceSettings();

            var enp1s0 = response.Result.Interfaces.FirstOrDefault(x => x.Id == 1);
            if (enp1s0 != null)
                operation.Enp1S0 = enp1s0.ToNetInterfaceSettings(response.Result.Dns.SelectWhere((string x, out IPAddress i) => IPAddress.TryParse(x, out i)).ToList());

            if (response.Result.Ntp.Any())
                // Add multiple NTP servers as "server1 server2 ..."
                operation.NTP = string.Join(' ', response.Result.Ntp);

            // Each part is optional, but a reply that fills none of them counts as invalid.
            if (operation.Eth0 == null && operation.Enp1S0 == null && operation.NTP == null)
            {
                yield return new ReportReject($"Invalid response: {incoming.JsonContent}");
                yield break;
            }
            yield return operation;
        }

        /// <summary>
        /// Requires status OK, valid JSON and at least one parameter before any key is mapped.
        /// </summary>
        protected IEnumerable<Operation> HandleGetValuesOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
        {
            if (incoming.StatusCode != HttpStatusCode.OK)
            {
                yield return new ReportReject($"Status {incoming.StatusCode}");
                yield break;
            }

            var response = JsonConvert.DeserializeObject<GetEngineParamsResponse>(incoming.JsonContent);
            if (response == null)
            {
                yield return new ReportReject("Invalid json: " + incoming.JsonContent);
                yield break;
            }

            if (response.Params.Count == 0)
            {
                yield return new ReportReject("Empty response");
                yield break;
            }

            var operation = new GetValuesOperation();
            foreach (var (key, value) in response.Params)
            {
                var armoniaKey = VersoKeysConversionHelper.ToArmonia(key);
                if (armoniaKey == null) continue;
                operation.Values.Add(armoniaKey, value.Value);
            }
            // Zero values here means every returned key was unmapped. For example, a reply with
            // only two unknown keys gives "No values handled" rather than an empty operation.
            if (operation.Values.Count == 0)
            {
                yield return new ReportReject("No values handled");
                yield break;
            }
            yield return operation;
        }

        /// <summary>
        /// One websocket message may carry any mix of slow meter, fast meter and notification
        /// sections. Each present section yields its own operation, in the order slow, fast,
        /// notification. A null or entirely empty message yields nothing at all, not a reject.
        /// </summary>
        protected IEnumerable<Operation> HandleMetersWebSocketOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
        {
            // Convert incoming json to a representing object instance (mapping each field to its type)
            var meter = JsonConvert.DeserializeObject<VersoMetersResponse>(incoming.JsonContent);
            if (meter == null || (meter.FastMeter == null && meter.SlowMeter == null && meter.Notification == null))
                yield break;

            if (meter.SlowMeter != null)
            {
                var performance = new SlowMeterOperation();

                // A reading is copied only when its key exists and its value converts to the
                // expected type. Otherwise the field keeps its default, so a partial message still
                // yields an operation.
                if (meter.SlowMeter.TryGetValue("sysmeters.cpuloadavg", out var x) && x.TryGet<double>(out var cpuLoadAvg)) performance.System.CpuLoadAvg = cpuLoadAvg;
                if (meter.SlowMeter.TryGetValue("sysmeters.temp0", out x) && x.TryGet<double>(out var temp0)) performance.System.Temp0 = temp0;
                if (meter.SlowMeter.TryGetValue("sysmeters.temp0Perc", out x) && x.TryGet<double>(out var temp0Percentage)) performance.System.Temp0Percentage = temp0Percentage;

                if (meter.SlowMeter.TryGetValue("netmanager.interfacesMeter.0.link", out x) && x.TryGet<bool>(out var eth0Cable)) performance.Network.Eth0.CableConnected = eth0Cable;
                if (meter.SlowMeter.TryGetValue("netmanager.interfacesMeter.1.link", out x) && x.TryGet<bool>(out var enp1s0Cable)) performance.Network.Eth1.CableConnected = enp1s0Cable;
                if (meter.SlowMeter.TryGetValue("devicedata.#data#.cloudConnectionStatus", out x) && x.TryGet<bool>(out var cloudConnected)) performance.Network.Eth1.CloudConnected = cloudConnected;

                if (meter.SlowMeter.TryGetValue("alarms.hardwareFault", out x) && x.TryGet<bool>(out var hwFault)) performance.Alarms.HardwareFault = hwFault;
                if (meter.SlowMeter.TryGetValue("alarms.powerRedundancyWarning", out x) && x.TryGet<bool>(out var pwrRedWarn)) performance.Alarms.PowerRedundancyWarning = pwrRedWarn;
                if (meter.SlowMeter.TryGetValue("alarms.highTemperature", out x) && x.TryGet<bool>(out var hTemp)) performance.Alarms.HighTemperature = hTemp;
                if (meter.SlowMeter.TryGetValue("alarms.backupFault", out x) && x.TryGet<bool>(out var boFault)) performance.Alarms.BackupFault = boFault;

                yield return performance;
            }

            if (meter.FastMeter != null)
            {
                var consumption = new FastMeterOperation();

                if (meter.FastMeter.TryGetValue("hwgpio.PoE", out var x) && x.TryGet<bool>(out var hwGpioPoE)) consumption.HwGpio.PoEStatus = hwGpioPoE;
                if (meter.FastMeter.TryGetValue("hwgpio.USB-C", out x) && x.TryGet<bool>(out var hwGpioUsbC)) consumption.HwGpio.UsbCStatus = hwGpioUsbC;

                yield return consumption;
            }

            // Notification entries are mapped like a polled parameter read and reported as a
            // GetValuesOperation. Unlike the polled reply, a notification whose keys are all
            // unmapped yields nothing instead of a reject.
            if (meter.Notification != null)
            {
                var getValues = new GetValuesOperation();
                foreach (var (key, value) in meter.Notification)
                {
                    var armoniaKey = VersoKeysConversionHelper.ToArmonia(key);
                    if (armoniaKey == null) continue;
                    getValues.Values.Add(armoniaKey, value.Value);
                }
                if (getValues.Values.Count > 0)
                    yield return getValues;
            }
        }

        /// <summary>
        /// The body is parsed before the status is checked, so a rejection carries the reply's own
        /// Message when there is one and falls back to the status text. Acceptance needs status OK,
        /// parsable JSON and a Code of 0.
        /// </summary>
        protected IEnumerable<Operation> HandleSetNetworkingConfigurationOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
        {
            var response = JsonConvert.DeserializeObject<BaseResponse>(incoming.JsonContent);
            if (incoming.StatusCode != HttpStatusCode.OK || response == null || response.Code != 0)
            {
                yield return new ReportReject(response?.Message ?? $"Status {incoming.StatusCode}");
                yield break;
            }
            yield return new ReportAccept();
        }

        /// <summary>
        /// Requires status OK and valid JSON. The write counts as accepted only if no key was
        /// skipped.
        /// </summary>
        protected IEnumerable<Operation> HandleSetValuesOperation(HttpOutgoingMessage outgoing, HttpIncomingMessage incoming)
        {
            if (incoming.StatusCode != HttpStatusCode.OK)
            {
                yield return new ReportReject($"Status {incoming.StatusCode}");
                yield break;
            }

            var response = JsonConvert.DeserializeObject<PutEngineParamsResponse>(incoming.JsonContent);
            if (response == null)
            {
                yield return new ReportReject("Invalid json: " + incoming.JsonContent);
                yield break;
            }

            // Skipped keys are joined with commas and no spaces. For example, skipping a and b
            // gives "Keys not written a,b".
            if (response.Skipped.Count == 0)
                yield return new ReportAccept();
            else
                yield return new ReportReject($"Keys not written {string.Join(',', response.Skipped.Keys)}");
        }

        #endregion Http Operations
    }
}
