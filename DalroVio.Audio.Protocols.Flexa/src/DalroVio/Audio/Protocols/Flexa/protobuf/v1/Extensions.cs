/*
 * Extension methods that translate between the Flexa protobuf messages and the application's own
 * enums and records, read typed values out of key/value lists, and render protobuf messages as
 * bracketed log text. The conversions are one-step switches or field copies. Preset-kind, memory
 * and encoding mappings throw ArgumentOutOfRangeException on unmapped values, while the fan, mains
 * and power-supply mappings return null. Rendering starts at an Envelope, goes through its Payload
 * into Action or SpecialAction, and then into nested messages. Every overload appends to the one
 * StringBuilder handed down the chain, so the pieces come out in call order. AppendTag and
 * AppendList, with the four separator constants, are the only formatting primitives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Flexa.Protocol;
using static Flexa.Protocol.SpecialAction;
using static Flexa.Protocol.SpecialAction.NetworkingManagement;
using static Flexa.Protocol.SpecialAction.PresetManagement;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Models;
using Action = Flexa.Protocol.Action;
using Envelope = Flexa.Protocol.Envelope;
using KeyValuePair = Flexa.Protocol.KeyValuePair;
using Ethernet = Flexa.Protocol.SpecialAction.NetworkingManagement.Ethernet;
using ExtStateSlow = Flexa.Protocol.Readings.Slows.ExtStateSlow;

namespace DalroVio.Audio.Protocols.Flexa.protobuf.v1;

public static class Extensions
{
    #region Constants
    /// <summary>
    /// Together these constants shape all rendered text. A value is wrapped as "[label: value]" or
    /// "[value]", and neighbouring tags are joined with " - ", e.g. "[Login] - [result: Success] -
    /// [commandsPort: 5000]".
    /// </summary>
    internal const string LABEL_SEPARATOR = ": ";

    internal const string TAG_END = "]";

    internal const string TAG_SEPARATOR = " - ";

    internal const string TAG_START = "[";

    #endregion

    #region AppendList
    /// <summary>
    /// Appends the items of a list after text already in sb, choosing the lead-in by count. With
    /// zero items nothing is written, not even a separator. With one item, " - " is written and the
    /// item goes on the same line. With two or more, ": " is written and every item starts on a new
    /// line indented by four tabs. For three items the output is ":
    /// \n\t\t\t\tA\n\t\t\t\tB\n\t\t\t\tC". appendValue must write into the sb it is given; its
    /// result is not used.
    /// </summary>
    internal static void AppendList<T>(this StringBuilder sb, IList<T> list,
        Action<T, StringBuilder> appendValue)
    {
        switch (list.Count)
        {
            case 0:
                return;
            case 1:
                sb.Append(TAG_SEPARATOR);
                break;
            default:
                sb.Append(LABEL_SEPARATOR);
                sb.Append("\n\t\t\t\t");
                break;
        }
        // The newline is written only between items (i + 1 < Count), so the block never ends with
        // a dangling line break.
        for (int i = 0; i < list.Count; i++)
        {
            appendValue(list[i], sb);
            if (i + 1 < list.Count)
                sb.Append("\n\t\t\t\t");
        }
    }
    #endregion

    #region AppendTag
    /// <summary>
    /// Writes "[value]", or "[label: value]" when the label has non-whitespace text. Because T is
    /// unconstrained, the value goes through StringBuilder.Append(object): enums print their member
    /// name, bools print "True"/"False", and a null value leaves an empty "[]".
    /// </summary>
    internal static void AppendTag<T>(this StringBuilder sb, T value, string label = null)
    {
        sb.Append(TAG_START);
        if (!string.IsNullOrWhiteSpace(label))
        {
            sb.Append(label);
            sb.Append(LABEL_SEPARATOR);
        }
        sb.Append(value);
        sb.Append(TAG_END);
    }
    #endregion

    #region GetEthernetConfig
    /// <summary>
    /// Builds the protobuf Ethernet block from interface settings, and returns null for null
    /// settings. DHCP sets only the type. Every other addressing mode is sent as a static IP.
    /// </summary>
    public static Ethernet GetEthernetConfig(this NetInterfaceSettings settings)
    {
        if (settings == null)
            return null;

        Ethernet eth = new Ethernet();
        if (settings.AddressingConfiguration == Network.Abstraction.NetworkRouting.Dhcp)
        {
            eth.type = Ethernet.Type.Dhcp;
        }
        else
        {
            eth.type = Ethernet.Type.Staticip;
            eth.staticip = new Static
            {
                ip = settings.Ip.ToString(),
                netmask = settings.SubnetMask.ToString(),
                gateway = settings.Gateway?.ToString() ?? "0.0.0.0",
                dns = settings.Dns?.ToString() ?? "0.0.0.0"
            };
        }

        return eth;
    }
    #endregion

    #region GetFirmwareVersion
    /// <summary>
    /// Looks up the first entry whose key matches (List.Find yields null when none does). It parses
    /// s_value as a firmware version and falls back to FirmwareVersion.Empty both when the key is
    /// missing and when the text does not parse, so callers cannot tell those two cases apart.
    /// </summary>
    public static FirmwareVersion GetFirmwareVersion(this List<KeyValue> keyvalues, string key)
    {
        var value = keyvalues.Find(x => x.key == key);
        return value != null && FirmwareVersion.TryParse(value.s_value, out FirmwareVersion fwv)
            ? fwv
            : FirmwareVersion.Empty;
    }
    #endregion

    #region GetInt
    /// <summary>
    /// Returns null only when the key is absent. A present entry yields its i_value whether or not
    /// an integer was actually set on it.
    /// </summary>
    public static int? GetInt(this List<KeyValue> keyvalues, string key)
    {
        var value = keyvalues.Find(x => x.key == key);
        return value?.i_value;
    }
    #endregion

    #region GetKindTarget
    /// <summary>
    /// Maps the command's PresetsKind through ToKind, so an unmapped kind throws
    /// ArgumentOutOfRangeException here.
    /// </summary>
    public static Kinds GetKindTarget(this BasePresetManagementCommand command)
    {
        return command.PresetsKind.ToKind();
    }
    #endregion

    #region GetLinkedEnvelope
    /// <summary>
    /// Creates a fresh Envelope that copies only tag from e. The payload and every other field stay
    /// at their defaults, for the caller to fill in.
    /// </summary>
    public static Envelope GetLinkedEnvelope(this Envelope e) =>
        new Envelope
        {
            tag = e.tag
        };
    #endregion

    #region GetList
    /// <summary>
    /// Splits the entry's s_value on single spaces. A missing key gives a one-element array holding
    /// an empty string, not an empty array, so callers see Count 1. Repeated spaces produce empty
    /// entries: "a  b" gives ["a", "", "b"].
    /// </summary>
    public static IList<string> GetList(this List<KeyValue> keyvalues, string key)
    {
        var value = keyvalues.Find(x => x.key == key);
        return value == null
            ? new[] { string.Empty }
            : value.s_value.Split(' ');
    }
    #endregion

    #region GetMemoryTarget
    /// <summary>
    /// Maps through ToMemory, which folds ControllerFlash and AmplifierFlash into Flash.
    /// </summary>
    public static Memories GetMemoryTarget(this BasePresetManagementCommand command)
    {
        return command.MemoryType.ToMemory();
    }
    #endregion
    
    #region GetPresetListKind
    /// <summary>
    /// Reports Speaker only when every preset in the response is a Speaker; a mixed list counts as
    /// Preset. Enumerable.All is true for an empty sequence, so an empty preset list reports
    /// Speaker.
    /// </summary>
    public static PresetKindEnum GetPresetListKind(this PresetListResponse presetListResponse)
    {
        var presets = presetListResponse.presets;
        return presets.All(x => x.kind == Kinds.Speaker) ? PresetKindEnum.Speaker : PresetKindEnum.Preset;
    }
    #endregion

    #region GetPresetListMemory
    /// <summary>
    /// Same rule as GetPresetListKind: Usb only if every preset lives on Usb, otherwise Flash. An
    /// empty list also reports Usb.
    /// </summary>
    public static MemoryTypeEnum GetPresetListMemory(this PresetListResponse presetListResponse)
    {
        var presets = presetListResponse.presets;
        return presets.All(x => x.memory == Memories.Usb) ? MemoryTypeEnum.Usb : MemoryTypeEnum.Flash;
    }
    #endregion

    #region GetString
    /// <summary>
    /// A missing key gives string.Empty; a present entry gives its s_value unchanged.
    /// </summary>
    public static string GetString(this List<KeyValue> keyvalues, string key)
    {
        var value = keyvalues.Find(x => x.key == key);
        return value == null ? string.Empty : value.s_value;
    }
    #endregion

    #region GetUncomposedDictionary
    /// <summary>
    /// Turns a space-separated list of "name:value" items into split arrays, and drops items that
    /// have no colon. For "a:1 b c:2:3" the result is ["a","1"] and ["c","2","3"]; "b" is dropped,
    /// and extra colons stay as extra elements. A missing key yields GetList's single empty string,
    /// which is dropped, so the sequence is empty. The key lookup runs at call time, but the
    /// splitting runs lazily on each enumeration.
    /// </summary>
    public static IEnumerable<string[]> GetUncomposedDictionary(this List<KeyValue> keyvalues, string key)
    {
        IEnumerable<string[]> res = keyvalues.GetList(key)
            .Select(x => x.Split(':'))
            .Where(x => x.Length > 1);

        return res;
    }
    #endregion
    #region ToArmoniaEncodingType
    /// <summary>
    /// Maps the wire encoding to the application enum. Any value other than L24 or L16 throws,
    /// which makes ToRawPatchingData throw for such data.
    /// </summary>
    public static EncodingType ToArmoniaEncodingType(this DanteRawPatchingValue.EncodingType data)
    {
        return data switch
        {
            DanteRawPatchingValue.EncodingType.L24 => EncodingType.L24,
            DanteRawPatchingValue.EncodingType.L16 => EncodingType.L16,
            _ => throw new ArgumentOutOfRangeException(nameof(data), data, null)
        };
    }
    #endregion
    #region ToDanteKeys
    /// <summary>
    /// Converts a DanteParams flag set into the key strings sent in a read request. Keys are added
    /// in a fixed order, so the request layout does not depend on how the flags were combined. For
    /// Model | Ptp the result is ["MODEL", "PTPDOMAIN", "PTPPRIORITY1", "PTPPRIORITY2"].
    /// </summary>
    public static List<string> ToDanteKeys(this DanteParams askFor)
    {
        var danteKeys = new List<string>();
        if (askFor.HasFlag(DanteParams.Model))
            danteKeys.Add("MODEL");
        if (askFor.HasFlag(DanteParams.Name))
            danteKeys.Add("NAME");
        if (askFor.HasFlag(DanteParams.Version))
            danteKeys.Add("VER");
        if (askFor.HasFlag(DanteParams.AudinatePowAmpVersion))
            danteKeys.Add("AUDINATE_GARSALIN_VER");
        if (askFor.HasFlag(DanteParams.NumRx))
            danteKeys.Add("NUM_RX");
        if (askFor.HasFlag(DanteParams.NumTx))
            danteKeys.Add("NUM_TX");
        if (askFor.HasFlag(DanteParams.PortAvailable))
            danteKeys.Add("PORT_AVAILABLE");
        if (askFor.HasFlag(DanteParams.PortCurrent))
            danteKeys.Add("PORT_CURRENT");
        if (askFor.HasFlag(DanteParams.SrAvailable))
            danteKeys.Add("SR_AVAILABLE");
        if (askFor.HasFlag(DanteParams.SrCurrent))
            danteKeys.Add("SR_CURRENT");
        if (askFor.HasFlag(DanteParams.Aes67Current))
            danteKeys.Add("AES67_CURRENT");
        if (askFor.HasFlag(DanteParams.LatencyCurrent))
            danteKeys.Add("LATENCY_CURRENT");
        if (askFor.HasFlag(DanteParams.DisableTx))
            danteKeys.Add("DISABLE-TX");
        if (askFor.HasFlag(DanteParams.Tapping))
            danteKeys.Add("TAPPING");
        // The single Ptp flag expands to three separate keys: domain and both priorities.
        if (askFor.HasFlag(DanteParams.Ptp))
        {
            danteKeys.Add("PTPDOMAIN");
            danteKeys.Add("PTPPRIORITY1");
            danteKeys.Add("PTPPRIORITY2");
        }
        if (askFor.HasFlag(DanteParams.PtpSlaveOnly))
            danteKeys.Add("PTP-SLAVE-ONLY");
        if (askFor.HasFlag(DanteParams.TxLabel))
            danteKeys.Add("TXLABEL");

        return danteKeys;
    }
    #endregion
    #region ToFanStatus
    /// <summary>
    /// Unlike the preset and memory mappings, an unrecognised fan state returns null instead of
    /// throwing, so status readings with new values do not break parsing.
    /// </summary>
    public static FanStatus? ToFanStatus(this ExtStateSlow.ExtStateGeneralFan extFan)
    {
        return extFan switch
        {
            ExtStateSlow.ExtStateGeneralFan.FanOk => FanStatus.FanOk,
            ExtStateSlow.ExtStateGeneralFan.FanShort => FanStatus.FanShort,
            ExtStateSlow.ExtStateGeneralFan.FanStuck => FanStatus.FanStuck,
            ExtStateSlow.ExtStateGeneralFan.FanBroken => FanStatus.FanBroken,
            _ => null
        };
    }
    #endregion

    #region ToKind
    /// <summary>
    /// Throws ArgumentOutOfRangeException for any PresetKindEnum other than Preset or Speaker.
    /// </summary>
    public static Kinds ToKind(this PresetKindEnum kind)
    {
        return kind switch
        {
            PresetKindEnum.Preset => Kinds.Preset,
            PresetKindEnum.Speaker => Kinds.Speaker,
            _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null)
        };
    }
    #endregion

    #region ToMainsStatus
    /// <summary>
    /// Unrecognised mains states become null rather than an exception, as with ToFanStatus.
    /// </summary>
    public static MainsStatus? ToMainsStatus(this ExtStateSlow.ExtStateGeneralMains extMains)
    {
        return extMains switch
        {
            ExtStateSlow.ExtStateGeneralMains.MainsOk => MainsStatus.MainsOk,
            ExtStateSlow.ExtStateGeneralMains.MainsWarn => MainsStatus.MainsWarn,
            ExtStateSlow.ExtStateGeneralMains.MainsErrorUv => MainsStatus.MainsErrorUv,
            ExtStateSlow.ExtStateGeneralMains.MainsErrorOv => MainsStatus.MainsErrorOv,
            ExtStateSlow.ExtStateGeneralMains.MainsErrorFuse => MainsStatus.MainsErrorFuse,
            ExtStateSlow.ExtStateGeneralMains.MainsErrorFault => MainsStatus.MainsErrorFault,
            ExtStateSlow.ExtStateGeneralMains.MainsErrorMissing => MainsStatus.MainsErrorMissing,
            _ => null
        };
    }
    #endregion
    #region ToMemory
    /// <summary>
    /// Three application memory types collapse to the one wire value Flash, so a round trip through
    /// ToMemoryType turns ControllerFlash or AmplifierFlash into plain Flash.
    /// </summary>
    public static Memories ToMemory(this MemoryTypeEnum memoryType)
    {
        return memoryType switch
        {
            MemoryTypeEnum.Flash => Memories.Flash,
            MemoryTypeEnum.Usb => Memories.Usb,
            MemoryTypeEnum.ControllerFlash => Memories.Flash,
            MemoryTypeEnum.AmplifierFlash => Memories.Flash,
            _ => throw new ArgumentOutOfRangeException(nameof(memoryType), memoryType, null)
        };
    }
    #endregion

    #region ToMemoryType
    /// <summary>
    /// Only Flash and Usb are accepted; any other wire value throws.
    /// </summary>
    public static MemoryTypeEnum ToMemoryType(this Memories memory)
    {
        return memory switch
        {
            Memories.Flash => MemoryTypeEnum.Flash,
            Memories.Usb => MemoryTypeEnum.Usb,
            _ => throw new ArgumentOutOfRangeException(nameof(memory), memory, null)
        };
    }
    #endregion
    #region ToPatchingData
    /// <summary>
    /// Builds a PatchingData record from the wire message. A null channel or device name becomes
    /// string.Empty. Missing raw data stays null, and present raw data goes through
    /// ToRawPatchingData, which can throw on an unmapped encoding.
    /// </summary>
    public static PatchingData ToPatchingData(this DantePatchingValue data) =>
        new PatchingData(
            Channel: data.chName ?? string.Empty,
            Device: data.device ?? string.Empty,
            RawData: data.rawData?.ToRawPatchingData()
        );
    #endregion

    #region ToPowerSupplyStatus
    /// <summary>
    /// Only PsOk and PsOverTemperature are mapped; any other power-supply state returns null.
    /// </summary>
    public static PowerSupplyStatus? ToPowerSupplyStatus(
        this ExtStateSlow.ExtStateGeneralPowerSupply extPwr)
    {
        return extPwr switch
        {
            ExtStateSlow.ExtStateGeneralPowerSupply.PsOk => PowerSupplyStatus.PsOk,
            ExtStateSlow.ExtStateGeneralPowerSupply.PsOverTemperature => PowerSupplyStatus.PsOverTemperature,
            _ => null
        };
    }
    #endregion

    #region ToPresetKind
    /// <summary>
    /// Inverse of ToKind; wire kinds other than Preset and Speaker throw.
    /// </summary>
    public static PresetKindEnum ToPresetKind(this Kinds kind)
    {
        return kind switch
        {
            Kinds.Preset => PresetKindEnum.Preset,
            Kinds.Speaker => PresetKindEnum.Speaker,
            _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null)
        };
    }
    #endregion
    #region ToProto
    /// <summary>
    /// Reverse of ToPatchingData. Channel and Device are copied as they are, with no empty-string
    /// substitution, and rawData is left null when RawData has no value.
    /// </summary>
    public static DantePatchingValue ToProto(this PatchingData data) => new DantePatchingValue
    {
        chName = data.Channel,
        device = data.Device,
        rawData = data.RawData.HasValue ? data.RawData.Value.ToProto() : null
    };
    #endregion

    #region ToProto
    /// <summary>
    /// Copies the raw patching fields one by one and converts the encoding, which throws for
    /// anything but L24 or L16. sessionId and sourceIp on the wire type are not set here, and
    /// ToRawPatchingData does not read them either.
    /// </summary>
    public static DanteRawPatchingValue ToProto(this RawPatchingData data) => new DanteRawPatchingValue
    {
        encoding = data.EncodingType.ToProto(),
        ip = data.Ip,
        port = data.Port,
        mediaClockOffset = data.MediaClockOffset,
        numTx = data.NumTx,
        sampleRate = data.SampleRate
    };
    #endregion

    #region ToProto
    /// <summary>
    /// Mirror of ToArmoniaEncodingType, with the same two accepted values.
    /// </summary>
    public static DanteRawPatchingValue.EncodingType ToProto(this EncodingType value)
    {
        return value switch
        {
            EncodingType.L24 => DanteRawPatchingValue.EncodingType.L24,
            EncodingType.L16 => DanteRawPatchingValue.EncodingType.L16,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }
    #endregion

    #region ToRawPatchingData
    /// <summary>
    /// Field-by-field copy from the wire type. The encoding conversion is the one step that can
    /// throw.
    /// </summary>
    public static RawPatchingData ToRawPatchingData(this DanteRawPatchingValue data) =>
        new RawPatchingData(
            NumTx: data.numTx,
            SampleRate: data.sampleRate,
            Ip: data.ip,
            Port: data.port,
            MediaClockOffset: data.mediaClockOffset,
            EncodingType: data.encoding.ToArmoniaEncodingType()
        );
    #endregion

    #region ToStringEx

    #region Envelope
    /// <summary>
    /// Entry point for logging a whole message: builds a new StringBuilder and hands it to the
    /// overload below.
    /// </summary>
    public static string ToStringEx(this Envelope envelope)
    {
        var sb = new StringBuilder();
        envelope.ToStringEx(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Prefixes "Envelope " and renders the payload into the same builder. payload is read without
    /// a null check.
    /// </summary>
    public static void ToStringEx(this Envelope envelope, StringBuilder sb)
    {
        sb.Append("Envelope ");
        envelope.payload.ToStringEx(sb);
    }
    #endregion

    #region Action
    /// <summary>
    /// Standalone form of the Action overload below, returning the text on its own.
    /// </summary>
    public static string ToStringEx(this Action action)
    {
        var sb = new StringBuilder();
        action.ToStringEx(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Writes the action type as a tag, then the values through AppendList. The method group
    /// resolves to the KeyValuePair overload, so one value renders as "[Type] - [id]..." and
    /// several go on their own indented lines.
    /// </summary>
    public static void ToStringEx(this Action action, StringBuilder sb)
    {
        sb.AppendTag(action.type);
        sb.AppendList(action.values, ToStringEx);
    }

    /// <summary>
    /// Writes the id tag, then each optional part only when its ShouldSerialize presence check
    /// reports it set, so unset fields add no noise. The single flag is shown as the word "Single"
    /// or "Recursive" rather than a bool. The nested data value is rendered last, after its own
    /// separator.
    /// </summary>
    public static void ToStringEx(this KeyValuePair value, StringBuilder sb)
    {
        sb.AppendTag(value.id);

        if (value.ShouldSerializesingle())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.single ? "Single" : "Recursive");
        }

        if (value.ShouldSerializeinclude_null_reading())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.include_null_reading, "include_null");
        }

        if (value.ShouldSerializeresult())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.result);
        }

        if (value.ShouldSerializewarning())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.warning, "warning");
        }

        if (value.data != null)
        {
            sb.Append(TAG_SEPARATOR);
            value.data.ToStringEx(sb);
        }
    }

    /// <summary>
    /// Standalone form of the Value overload below.
    /// </summary>
    public static string ToStringEx(this Value value)
    {
        StringBuilder sb = new();
        value.ToStringEx(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Writes "[Type]: " and then the raw value for that type, with no brackets around it. Float
    /// goes through StringBuilder.Append(float), so it follows the current culture's number format.
    /// Floatarray, and any type not listed, leave the text ending at ": ".
    /// </summary>
    public static void ToStringEx(this Value value, StringBuilder sb)
    {
        sb.AppendTag(value.type);
        sb.Append(LABEL_SEPARATOR);

        switch (value.type)
        {
            case Value.Type.Bool:
                sb.Append(value.boolValue);
                break;
            case Value.Type.String:
                sb.Append(value.stringValue);
                break;
            case Value.Type.Int:
                sb.Append(value.intValue);
                break;
            case Value.Type.Uint:
                sb.Append(value.uintValue);
                break;
            case Value.Type.Float:
                sb.Append(value.floatValue);
                break;
            case Value.Type.Floatarray:
                break;
        }
    }
    #endregion

    #region Payload
    /// <summary>
    /// Standalone form of the Payload overload below.
    /// </summary>
    public static string ToStringEx(this Payload p)
    {
        var sb = new StringBuilder();
        p.ToStringEx(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Writes "[Type] - " and then details that depend on the payload type. Action and
    /// special-action bodies are null-checked. Alarm and readings are dereferenced directly and
    /// only their code or type is shown. Any other payload type leaves the text ending with the
    /// separator.
    /// </summary>
    public static void ToStringEx(this Payload payload, StringBuilder sb)
    {
        sb.AppendTag(payload.type);
        sb.Append(TAG_SEPARATOR);
        switch (payload.type)
        {
            case Payload.Type.Action:
                var action = payload.action;
                if (action != null)
                    action.ToStringEx(sb);
                break;
            case Payload.Type.Alarm:
                sb.AppendTag(payload.alarm.code);
                break;
            case Payload.Type.Readings:
                sb.AppendTag(payload.readings.type);
                break;
            case Payload.Type.Specialaction:
                var sa = payload.specialAction;
                if (sa != null)
                    sa.ToStringEx(sb);
                break;
        }
    }
    #endregion

    #region SpecialAction
    /// <summary>
    /// Standalone form of the SpecialAction overload below.
    /// </summary>
    public static string ToStringEx(this SpecialAction specialAction)
    {
        var sb = new StringBuilder();
        specialAction.ToStringEx(sb);
        return sb.ToString();
    }

    /// <summary>
    /// Writes the special-action type and then, per type, whichever request or response parts are
    /// present. Request and response parts are checked separately, so the same routine serves both
    /// directions of an exchange.
    /// </summary>
    public static void ToStringEx(this SpecialAction specialAction, StringBuilder sb)
    {
        sb.AppendTag(specialAction.type);
        switch (specialAction.type)
        {
            case SpecialAction.Type.Login:
                // Login replies always show the result. A message is added only if non-empty.
                // Ports and features appear only on Success, since other results carry nothing
                // useful there.
                if (specialAction.loginResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.loginResponse.result, "result");
                    if (!string.IsNullOrEmpty(specialAction.loginResponse.message))
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.loginResponse.message, "message");
                    }
                    if (specialAction.loginResponse.result == Result.Success)
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.loginResponse.commandsPort, "commandsPort");
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.loginResponse.eventsPort, "eventsPort");

                        // Features are joined with spaces and trimmed, so a list of empty strings
                        // collapses to nothing and the features tag is skipped.
                        var features = string.Join(' ', specialAction.loginResponse.features).Trim();
                        if (!string.IsNullOrEmpty(features))
                        {
                            sb.Append(TAG_SEPARATOR);
                            sb.AppendTag(features, "features");
                        }
                    }
                }
                break;
            case SpecialAction.Type.Logout:
                if (specialAction.logoutResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.logoutResponse.result, "result");
                    // commandsPort appears only when the logout response actually carries it.
                    if (specialAction.logoutResponse.ShouldSerializecommandsPort())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.logoutResponse.commandsPort, "commandsPort");
                    }
                }
                break;
            case SpecialAction.Type.NetworkingManagement:
                if (specialAction.networkingManagement != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.networkingManagement.type);
                    // Each inner networking type shows its own details after its tag. Ethernet,
                    // Wifi and Static add their own leading separator, so these cases append none.
                    switch (specialAction.networkingManagement.type)
                    {
                        case NetworkingManagement.Type.WifiOn:
                            break;
                        case NetworkingManagement.Type.WifiOff:
                            break;
                        case NetworkingManagement.Type.EthernetApply:
                            specialAction.networkingManagement.ethernet.ToStringEx(sb);
                            break;
                        case NetworkingManagement.Type.DanteApply:
                            // For Dante settings, a missing interface is shown as "[dante0: NULL]"
                            // or "[dante1: NULL]" so the log still records that the slot was
                            // empty.
                            if (specialAction.networkingManagement.dante0 != null)
                                specialAction.networkingManagement.dante0.ToStringEx(sb);
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "dante0");
                            }
                            if (specialAction.networkingManagement.dante1 != null)
                                specialAction.networkingManagement.dante1.ToStringEx(sb);
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "dante1");
                            }
                            break;
                        case NetworkingManagement.Type.WifiApply:
                            specialAction.networkingManagement.wifi.ToStringEx(sb);
                            break;
                        case NetworkingManagement.Type.NtpApply:
                            // NtpApply and VlanApply append their tag directly after the type tag,
                            // with no separator, giving text like "[NtpApply][server]". Unlike
                            // AllApply, these cases do not null-check ntp or vlan.
                            sb.AppendTag(specialAction.networkingManagement.ntp.server);
                            break;
                        case NetworkingManagement.Type.VlanApply:
                            sb.AppendTag(specialAction.networkingManagement.vlan.mode);
                            break;
                        // AllApply lists every section in a fixed order: ethernet, dante0, dante1,
                        // NTP, vlan. Each absent section gets a labelled NULL tag, so the line
                        // always has the same shape.
                        case NetworkingManagement.Type.AllApply:
                            if (specialAction.networkingManagement.ethernet != null)
                                specialAction.networkingManagement.ethernet.ToStringEx(sb);
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "ethernet");
                            }
                            if (specialAction.networkingManagement.dante0 != null)
                                specialAction.networkingManagement.dante0.ToStringEx(sb);
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "dante0");
                            }
                            if (specialAction.networkingManagement.dante1 != null)
                                specialAction.networkingManagement.dante1.ToStringEx(sb);
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "dante1");
                            }
                            if (specialAction.networkingManagement.ntp != null)
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag(specialAction.networkingManagement.ntp.server);
                            }
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "NTP");
                            }
                            if (specialAction.networkingManagement.vlan != null)
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag(specialAction.networkingManagement.vlan.mode);
                            }
                            else
                            {
                                sb.Append(TAG_SEPARATOR);
                                sb.AppendTag("NULL", "vlan");
                            }
                            break;
                        default:
                            // An inner networking type outside the listed cases throws, so
                            // rendering such a message fails instead of logging partial text.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                // The networking result is appended whenever a response is present, independently
                // of whether the request part was.
                if (specialAction.networkingManagementResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.networkingManagementResponse.result, "result");
                }
                break;
            case SpecialAction.Type.DeviceManagement:
                if (specialAction.deviceManagement != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.deviceManagement.type);
                }
                if (specialAction.deviceManagementResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.deviceManagementResponse.result, "result");
                }
                break;
            case SpecialAction.Type.PresetManagement:
                if (specialAction.presetManagement != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    specialAction.presetManagement.ToStringEx(sb);
                }
                break;
            case SpecialAction.Type.NetworkStatus:
                if (specialAction.networkStatusResponse != null)
                {
                    // The global gateway, DNS and NTP server are labelled "Global..." to tell them
                    // apart from the per-interface values that follow. Each is shown only when
                    // set.
                    if (specialAction.networkStatusResponse.ShouldSerializegateway())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.networkStatusResponse.gateway, "GlobalGateway");
                    }
                    if (specialAction.networkStatusResponse.ShouldSerializedns())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.networkStatusResponse.dns, "GlobalDNS");
                    }
                    if (specialAction.networkStatusResponse.ShouldSerializentpServer())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.networkStatusResponse.ntpServer, "GlobalNTP");
                    }
                    // The method group resolves to the NetworkStatusResponse.ipt overload, so each
                    // interface is rendered by it on its own line when there are several.
                    sb.AppendList(specialAction.networkStatusResponse.ips, ToStringEx);
                }
                break;
            case SpecialAction.Type.LockManagement:
                if (specialAction.lockManagement != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.lockManagement.operation);
                    if (specialAction.lockManagement.ShouldSerializeresult())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(specialAction.lockManagement.result);
                    }
                    // Each lock entry is rendered by the LockManagement.Lock overload through
                    // AppendList.
                    sb.AppendList(specialAction.lockManagement.@lock, ToStringEx);
                }
                break;
            case SpecialAction.Type.ReadAudinateInfo:
                if (specialAction.readdanteinfo != null)
                {
                    // Requested keys are joined into one space-separated tag and omitted when they
                    // join to nothing.
                    var keys = string.Join(' ', specialAction.readdanteinfo.keys).Trim();
                    if (!string.IsNullOrEmpty(keys))
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(keys, "keys");
                    }
                }
                if (specialAction.readdanteinfoResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.readdanteinfoResponse.result);

                    // Returned Dante values are rendered by the KeyValue overload, one per line
                    // when there are several.
                    sb.AppendList(specialAction.readdanteinfoResponse.data, ToStringEx);
                }
                break;
            case SpecialAction.Type.SetAudinate:
                // The set-info response comes first, showing the result and whether a reboot is
                // required. The submitted values follow.
                if (specialAction.setdanteinfoResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.setdanteinfoResponse.result);
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(specialAction.setdanteinfoResponse.reboot_required, "reboot_required");
                }
                if (specialAction.setdanteinfo != null)
                {
                    sb.AppendList(specialAction.setdanteinfo.data, ToStringEx);
                }
                break;
        }
    }
    #endregion

    #region Ipt
    /// <summary>
    /// Renders one network interface. Interface, ip and netmask are always written; gateway and MAC
    /// address only when set. It is declared without "this", so it is reached as an ordinary static
    /// method or method group, not as an extension call.
    /// </summary>
    public static void ToStringEx(NetworkStatusResponse.ipt value, StringBuilder sb)
    {
        sb.AppendTag(value.@interface);
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.ip, "ip");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.netmask, "netmask");

        if (value.ShouldSerializegateway())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.gateway, "gateway");
        }

        if (value.ShouldSerializemacaddress())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.macaddress, "macaddress");
        }
    }
    #endregion

    #region Lock
    /// <summary>
    /// Renders a lock entry: key first, then whichever optional fields are set. The single flag
    /// uses the same Single/Recursive wording as KeyValuePair.
    /// </summary>
    public static void ToStringEx(this LockManagement.Lock value, StringBuilder sb)
    {
        sb.AppendTag(value.key);
        if (value.ShouldSerializeenable())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.enable);
        }
        if (value.ShouldSerializeonlyLocked())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.onlyLocked, "onlyLocked");
        }
        if (value.ShouldSerializeresult())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.result);
        }

        if (value.ShouldSerializesingle())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.single ? "Single" : "Recursive");
        }
    }
    #endregion

    #region KeyValue
    /// <summary>
    /// Shows the key and then only the first value kind found set, checked in the order float, int,
    /// string, patching. A value with none set leaves the text ending at " - ".
    /// </summary>
    public static void ToStringEx(this KeyValue keyValue, StringBuilder sb)
    {
        sb.AppendTag(keyValue.key);
        sb.Append(TAG_SEPARATOR);
        if (keyValue.ShouldSerializef_value())
            sb.AppendTag(keyValue.f_value);
        else if (keyValue.ShouldSerializei_value())
            sb.AppendTag(keyValue.i_value);
        else if (keyValue.ShouldSerializes_value())
            sb.AppendTag(keyValue.s_value);
        else if (keyValue.p_value != null)
            keyValue.p_value.ToStringEx(sb);
    }
    #endregion

    #region DantePatchingValue
    /// <summary>
    /// Writes "[device] - [channel]" and appends the raw patching details only when present.
    /// </summary>
    public static void ToStringEx(this DantePatchingValue value, StringBuilder sb)
    {
        sb.AppendTag(value.device);
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.chName);

        if (value.rawData != null)
        {
            sb.Append(TAG_SEPARATOR);
            value.rawData.ToStringEx(sb);
        }
    }
    #endregion

    #region DanteRawPatchingValue
    /// <summary>
    /// The six core raw-patching fields are always written, labelled except for the leading IP.
    /// sessionId and sourceIp are added only when set.
    /// </summary>
    public static void ToStringEx(this DanteRawPatchingValue value, StringBuilder sb)
    {
        sb.AppendTag(value.ip);
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.port, "port");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.numTx, "numTx");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.sampleRate, "sampleRate");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.mediaClockOffset, "mediaClockOffset");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(value.encoding, "encoding");

        if (value.ShouldSerializesessionId())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.sessionId, "sessionId");
        }

        if (value.ShouldSerializesourceIp())
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag(value.sourceIp, "sourceIp");
        }
    }
    #endregion

    #region PresetManagement
    /// <summary>
    /// Request and response types share a branch, because both forms may carry the action or list
    /// data. Preset types outside those four cases show only their type tag.
    /// </summary>
    public static void ToStringEx(this PresetManagement presetManagement, StringBuilder sb)
    {
        sb.AppendTag(presetManagement.type);
        switch (presetManagement.type)
        {
            case PresetManagement.Types.Action:
            case PresetManagement.Types.ActionResponse:
                var pa = presetManagement.presetAction;
                if (pa != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(pa.action);
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(pa.kind);
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(pa.memory);
                    sb.Append(TAG_SEPARATOR);
                    // slotId is always shown. The destination memory, second slot, speaker id and
                    // name appear only when present, as used by the actions that need them.
                    sb.AppendTag(pa.slotId, "slotId");

                    if (pa.ShouldSerializememory_dest())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(pa.memory_dest, "memory_dest");
                    }

                    if (pa.ShouldSerializeother_slotId())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(pa.other_slotId, "other_slotId");
                    }

                    if (pa.ShouldSerializespeakerId())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(pa.speakerId, "speakerId");
                    }

                    if (pa.ShouldSerializename())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(pa.name, "name");
                    }
                }
                if (presetManagement.presetActionResponse != null)
                {
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(presetManagement.presetActionResponse.result, "result");
                }
                break;
            case PresetManagement.Types.List:
            case PresetManagement.Types.ListResponse:
                if (presetManagement.presetList != null)
                {
                    if (presetManagement.presetList.ShouldSerializekind())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(presetManagement.presetList.kind);
                    }
                    if (presetManagement.presetList.ShouldSerializememory())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(presetManagement.presetList.memory);
                    }
                }
                // A list response shows its version when set, followed by the number of presets
                // rather than their contents, which keeps the line short. presets is read without
                // a null check.
                if (presetManagement.presetListResponse != null)
                {
                    if (presetManagement.presetListResponse.ShouldSerializeversion())
                    {
                        sb.Append(TAG_SEPARATOR);
                        sb.AppendTag(presetManagement.presetListResponse.version, "version");
                    }
                    sb.Append(TAG_SEPARATOR);
                    sb.AppendTag(presetManagement.presetListResponse.presets.Count, "Count");
                }
                break;
        }
    }
    #endregion

    #region Wifi
    /// <summary>
    /// Begins with its own separator, like the Ethernet and Static overloads, so callers do not add
    /// one. The password is never printed: any non-Open security type shows the fixed mask "****",
    /// and Open shows no password entry. security and staticip are read without null checks.
    /// </summary>
    public static void ToStringEx(this NetworkingManagement.Wifi wifi, StringBuilder sb)
    {
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.ssid, "ssid");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.channel, "channel");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.country, "country");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.ht, "ht");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.mode, "mode");
        
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(wifi.security.type, "security type");
        if (wifi.security.type != NetworkingManagement.Wifi.Security.Type.Open)
        {
            sb.Append(TAG_SEPARATOR);
            sb.AppendTag("****", "security password");
        }
        wifi.staticip.ToStringEx(sb);
    }
    #endregion

    #region Ethernet
    /// <summary>
    /// Static addressing details are written only when the type is Staticip; DHCP shows just the
    /// type tag.
    /// </summary>
    public static void ToStringEx(this Ethernet eth, StringBuilder sb)
    {
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(eth.type);

        if (eth.type == Ethernet.Type.Staticip)
            eth.staticip.ToStringEx(sb);
    }
    #endregion

    #region Static
    /// <summary>
    /// Writes the four static-address fields, each labelled and each preceded by its own separator.
    /// </summary>
    public static void ToStringEx(this Static param, StringBuilder sb)
    {
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(param.ip, "ip");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(param.netmask, "netmask");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(param.gateway, "gateway");
        sb.Append(TAG_SEPARATOR);
        sb.AppendTag(param.dns, "dns");
    }
    #endregion

    #endregion
}
