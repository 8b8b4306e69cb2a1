/*
 * Describes a family of DSP-based device models for the remoteable-entity base class, supplying
 * their identity strings, default presets, periodic polling commands and state defaults. The
 * constructor resolves default presets through a chain of sources: an override folder, per-model
 * files, a version subfolder and then the device root. It throws if none are found. Restriction
 * checks gate remote entities by DSP type, address type and firmware version. For restricted IP
 * entities, a nested static helper asks an update endpoint with a bearer token and, if allowed,
 * downloads, decrypts and sends firmware through the entity.
 */
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Localization;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Globalization;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using DalroVio.Network.Helpers.WIZnet;
using DalroVio.Network.Interfaces;
using DalroVio.PrivateSecurity;
using DalroVio.Utilities;
using DalroVio.WebSDK.OAuth;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace DalroVio.Audio.Models.Adau.Base;

public abstract partial class AdauBasedModel : BaseRemoteableEntityModel, IComponentAwareEntityModel, IEntityModel,
    IProvideUniqueId,
    IProvideStateDetails, IEventDefinitionProvider, IProvideExitReminder,
    IProvideFwVersionParse, IRemoteEntityRestricted
{
    /// <summary>
    /// Minimum intervals passed to the periodic status, meter and power-supply polls that
    /// InitializePeriodicInvokes registers.
    /// </summary>
    internal static readonly TimeSpan m_minGetMetersDelay;
    internal static readonly TimeSpan m_minGetPowerSupplyDelay;
    internal static readonly TimeSpan m_minGetStatusDelay;
    /// <summary>
    /// Shared by all instances; TryExtractStateDetails answers from it, and the constructor may
    /// overwrite the active preset default buffer in place.
    /// </summary>
    private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

    private readonly string m_Version;

    /// <summary>
    /// Consumed once: after a constructor copies preset data into the shared register it is
    /// cleared, so later instances leave that shared default untouched.
    /// </summary>
    private static bool m_InitActivePresetData;

    private bool m_isEnabledDelay;


    /// <summary>
    /// Presets are resolved in order: an override folder replaces the passed presets, and non-empty
    /// per-model files replace those. Only if the result is still empty is the family preset folder
    /// searched.
    /// </summary>
    protected AdauBasedModel(string version, params PresetEntry[] defaultPresets)
    {
        m_Version = version;

        // if the model indicates a override preset folder, use that one
        if (this is IOverrideDefaultPresetFolder ovr && !string.IsNullOrWhiteSpace(ovr.OverridePresetFolder))
            defaultPresets = PresetHelper.LoadDefaultPresets(ovr.OverridePresetFolder);


        // Looked up by UniqueId, which is the version string, so each model version can carry its
        // own files.
        var defaultPresetsFromPamFiles =
            PresetHelper.GetDefaultPresetFromPamFiles(UniqueId);
        if (defaultPresetsFromPamFiles.Length > 0)
            defaultPresets = defaultPresetsFromPamFiles;


        // guard against empty preset arrays. It may happen when model has no different preset details
        if (defaultPresets == null || defaultPresets.Length == 0)
        {
            var presetFolder = DeviceFamily.PresetFolder;

            // try to identify a subfolder based on the first token of the version string
            // e.g. "EN3 (1.2.3)" -> "EN3"
            var subfolder = "";
            // A version with no space keeps subfolder empty, so the first lookup already targets
            // the folder root and the fallback below is skipped.
            if (version.Contains(' '))
                subfolder = version.Substring(0, version.IndexOf(' '));

            defaultPresets = PresetHelper.LoadDefaultPresets(presetFolder, subfolder);

            if (defaultPresets.Length == 0)
            {
                // not found, try root of device
                if (!string.IsNullOrEmpty(subfolder))
                    defaultPresets = PresetHelper.LoadDefaultPresets(presetFolder, "");
            }
        }

        // Copies the first preset's bytes into the existing default array rather than replacing
        // it; Array.CopyTo throws if the preset data is longer than that array.
        if (m_InitActivePresetData && defaultPresets.Length > 0)
            if (m_StateDetailsRegister.TryGetValue(ActivePresetDataStateDescriptor.Instance, out var details))
            {
                m_InitActivePresetData = false;
                defaultPresets[0].Data.CopyTo((byte[])details.Default, 0);
            }

        // Registers per-command predicates from the entity type, pairing each polled command with
        // its own check for whether it may run.
        AddInvokePredicate(typeof(GetDeviceStatusCommand), AdauBased.CanInvokeGetStatus);
        AddInvokePredicate(typeof(GetVUMeterCommand), AdauBased.CanInvokeGetMeters);
        AddInvokePredicate(typeof(GetPowerSupplyStatusCommand), AdauBased.CanInvokeGetPowerSupplyStatus);

        if (defaultPresets == null || defaultPresets.Length == 0)
            throw new Exception("Default preset not found.");

        // Copies into a fresh array so the property does not share the array that was passed in or
        // loaded, though the entries themselves are shared.
        DefaultPresets = new PresetEntry[defaultPresets.Length];
        for (var i = 0; i < defaultPresets.Length; i++)
            DefaultPresets[i] = defaultPresets[i];
    }

    public string ModelReminder => LocalizationManager.GetResource<string>(TextKeysAdau.AdauBasedModelReminder);

    public PresetEntry[] DefaultPresets { get; }
    public override string Category => "Adau-based components";

    public abstract PowerModuleType PowerModule { get; }

    public virtual DspType DspType => DspType.Adau1452;
    public override string CompatibilityId => "ADAU";

    public override Command IdentificationCommand => new SetCmdLedBlinkCommand(0, false);
    public override int IdentificationTimeOut => 3;
    public override bool IsRackable => false;

    public override string Description => "An Adau-powered device";


    public override string Manufacturer => "Components";

    public override string Name => m_Version;

    public override string ShortName => Name;

    /// <summary>
    /// Name, ShortName and UniqueId all return the version string, so two models with the same
    /// version cannot be told apart by id.
    /// </summary>
    public override string UniqueId => m_Version;

    protected override void InitializePeriodicInvokes()
    {
        // Each poll is built with argument 0 and repeats no faster than its matching minimum
        // delay.
        AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetDeviceStatusCommand(0), RemoteableEntity.DefaultCanInvokePredicate,
            m_minGetStatusDelay));

        AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetVUMeterCommand(0), RemoteableEntity.DefaultCanInvokePredicate,
            m_minGetMetersDelay));

        AddPeriodicInvoke(new PeriodicInvokeCommandData(new GetPowerSupplyStatusCommand(0), RemoteableEntity.DefaultCanInvokePredicate,
            m_minGetPowerSupplyDelay));
    }

    protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
    {
        return m_StateDetailsRegister.TryGetValue(descriptor, out details);
    }

    public virtual double CoerceInputEqMaxDelay(double maxDelay)
    {
        return maxDelay;
    }

    public override Type GetCreateEntityType()
    {
        return typeof(AdauBased);
    }

    public virtual IEnumerable<EventDefinition> GetEventDefinitions()
    {
        foreach (var item in AdauModelsEventsPlugin.GetEventDefinitions(
                     (byte)AdauModelsEventsPlugin.EventCode.AmplifierTempEvent,
                     (byte)AdauModelsEventsPlugin.SubEventCode.ExtAmplifierTempWarning))
            yield return item;
    }

    public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
    {
        // Decodes the raw string before parsing; any unparseable result maps to
        // FirmwareVersion.Empty instead of throwing.
        if (!FirmwareVersion.TryParse(AdauHelper.DecodeFirmwareString(firmwareVersionString), out var version))
            return FirmwareVersion.Empty;

        return version;
    }


    public bool IsRemoteEntityRestricted(RemoteEntity entity)
    {
        // Only the Mr2 DSP is ever restricted. For it, Hid and the other listed non-IP network
        // type are allowed, and IP is restricted below firmware 2.0.0, so 1.9.x is restricted and
        // 2.0.0 is not. Any other address type is restricted.
        if (DspType == DspType.Mr2)
        {
            var fv2_0 =
                new FirmwareVersion(2, 0, 0);

            switch (entity.CommunicationAddress.AddressType)
            {
                case CommunicationAddressType.Hid:
                case CommunicationAddressType.WIZnet:
                    return false;

                case CommunicationAddressType.IP:
                {
                    return ParseFirmwareVersion(entity.FirmwareVersionString) < fv2_0;
                }

                default:
                    return true;
            }
        }

        return false;
    }

    public bool IsRemoteEntityRestrictedUpdateable(RemoteEntity entity)
    {
        // Both update methods repeat the restriction and IP checks, then discover the device to
        // obtain its MAC address. They block on the async HTTP call and return false when the
        // entity is not restricted, not IP, or not discovered.
        if (IsRemoteEntityRestricted(entity) && entity.CommunicationAddress.AddressType == CommunicationAddressType.IP)
        {
            var deviceInfo = WIZnetManager.TryDiscoveryDevice(entity.CommunicationAddress.Address, out var wiznetInfo);
            if (deviceInfo)
                return fwUpgrader
                    .CanDSPLBeUpgrated(wiznetInfo.MacAddress, GarsalinIdentityTokenManager.Istance.Token)
                    .GetAwaiter().GetResult();
        }

        return false;
    }

    public bool UpdateRestrictedRemoteEntity(RemoteEntity entity)
    {
        if (IsRemoteEntityRestricted(entity) && entity.CommunicationAddress.AddressType == CommunicationAddressType.IP)
        {
            var deviceInfo = WIZnetManager.TryDiscoveryDevice(entity.CommunicationAddress.Address, out var wiznetInfo);

            if (deviceInfo)
                return fwUpgrader.RunFirmwareUpgrader(entity, wiznetInfo.MacAddress,
                    GarsalinIdentityTokenManager.Istance.Token).GetAwaiter().GetResult();
        }

        return false;
    }

    /// <summary>
    ///     A class to make public end point http communications methods to add future enhacements to firmwares
    ///     and to download it from the website
    /// </summary>
    private static class fwUpgrader
    {
        private static readonly HttpClient m_httpClient;

        /// <summary>
        /// One client is created for the helper's lifetime and reused by both calls.
        /// </summary>
        static fwUpgrader()
        {
            m_httpClient = HttpClientFactory.Create();
        }

        public static async Task<bool> CanDSPLBeUpgrated(PhysicalAddress address, string userToken)
        {
            // Headers are cleared on the shared client before each request so only the current
            // bearer token is sent.
            m_httpClient.DefaultRequestHeaders.Clear();
            m_httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer "+userToken);

            var result = await m_httpClient.GetAsync($"https://updates.example/dsple/fwUpdate.php?mac={address}&op=check");
            // Any success status counts as upgradeable; the response body is not read.
            return result.IsSuccessStatusCode;
        }

        public static async Task<bool> RunFirmwareUpgrader(RemoteEntity entity, PhysicalAddress address, string userToken)
        {
            m_httpClient.DefaultRequestHeaders.Clear();
            m_httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer "+userToken);

            var fw = await m_httpClient.GetByteArrayAsync($"https://updates.example/dsple/fwUpdate.php?mac={address}&op=download");

            // Skips a leading marker whose length equals that of "DSPL-2.0.0" (10 bytes), then
            // decrypts the remainder into a second stream.
            var memoryStreamARx = new MemoryStream(fw[("DSPL-2.0.0".Length)..]);
            var memoryStreamA = new MemoryStream();
            Cypher.Decrypt(memoryStreamARx, memoryStreamA);
            var sourceArrayA = memoryStreamA.ToArray();

            Console.WriteLine($"Sending FW to {entity.CommunicationAddress.Address}");

            // The decrypted image is sent synchronously in one UpdateFirmwareCommand; its boolean
            // result is returned and the operation output is discarded.
            var result = entity.ExecuteSync(new UpdateFirmwareCommand(sourceArrayA, 0), out Operation _);

            return result;
        }
    }
}
