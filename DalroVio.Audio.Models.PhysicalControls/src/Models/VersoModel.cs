/*
 * Describes one device model by fixed identity strings, a static lookup of state details and a
 * factory that creates VersoEntity instances. It also sets firmware update behaviour: HTTP only,
 * no encryption, no SCP upload and a two-minute limit. FirmwareUpdateFeedUrl is recomputed on
 * every read from the global download manager's version type, and the handler from
 * CreateUpdateHandler gets WaitOthersUploadsToFinalizeFw, which is false. Enabling and disabling
 * Universo both block synchronously on one private helper that POSTs a camel-cased JSON body to
 * the device's deploy endpoint. Disabling sends an empty project string and an empty device list;
 * enabling sends the site id in "D" format plus the other devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.FirmwareUpdate;
using DalroVio.Network;
using DalroVio.Utilities;
using DalroVio.Versioning;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using FirmwareUpdateType = DalroVio.FirmwareUpdateType;

namespace DalroVio.Audio.Models.PhysicalControls.Models;

using Events;

/// <summary>
/// Represents a Verso device.
/// </summary>
public class VersoModel : BaseRemoteableEntityModel, IVersoModel, IFirmwareUpdatableModel, IProvideFwVersionParse, IProvideFirmwareReferences, IEventDefinitionProvider, DalroVio.Audio.Entities.Universo.ISupportUniversoModel
{
	#region Fields
	/// <summary>
	/// Feed templates picked by FirmwareUpdateFeedUrl; in the three templates that use {0} twice,
	/// both placeholders get the same identifier, while the public-beta template takes it once as a
	/// query value.
	/// </summary>
	private const string FIRMWARE_FEED_URL = "https://www.firmware-vendor.example/0/fwUpdate/{0}/{0}.xml";
	private const string FIRMWARE_FEED_URL_BETA = "https://download.firmware-vendor.example/lab/fwUpdate/{0}/{0}.xml";
	private const string FIRMWARE_FEED_URL_PUBLIC_BETA = "https://download.firmware-vendor.example/beta/fw/feed.php?m={0}";
	private const string FIRMWARE_FEED_URL_RC = "https://download.firmware-vendor.example/lab/fwUpdateRc/{0}/{0}.xml";

	/// <summary>
	/// Specifies the unique id of this entity model.
	/// </summary>
	public const string UNIQUE_ID = "NORLETOR_VERSO";

	/// <summary>
	/// This map is never filled here, so the StateDescriptor overload of TryExtractStateDetails
	/// returns false for every descriptor; being static, it is shared by all instances.
	/// </summary>
	static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new ();
	/// <summary>
	/// Holds four fixed entries shared by all instances; looking up any other enum value returns
	/// false with details left null.
	/// </summary>
	static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new ()
														 {
															 { StateDetailsEnum.ProductInfo, new StateDetails<string>("VERSO") },
															 { StateDetailsEnum.ModelDescription, new StateDetails<string>(string.Empty) },
															 { StateDetailsEnum.Part_Number, new StateDetails<string>(string.Empty) },
															 { StateDetailsEnum.IsConfigurationModePossible, new BooleanStateDetails(false) }
														 };
	#endregion
	#region Properties
	/// <inheritdoc />
	public virtual bool SupportInstSys => true;

	#region IFirmwareUpdatable implementation
	/// <inheritdoc />
	public FirmwareUpdateType FirmwareUpdateType => FirmwareUpdateType.OnlyHttp;

	/// <inheritdoc />
	public bool IsFirmwareFileEncrypt => false;

	/// <inheritdoc />
	public bool IsScpUpload => false;

	/// <inheritdoc />
	public int MaximumUpdateTime => 2 * 60 * 1000; // 2 minutes
	/// <inheritdoc />
	public bool WaitOthersUploadsToFinalizeFw => false;
	#endregion

	#region BaseEntityModel implementation
	/// <inheritdoc/>
	public override string Category => "Verso Series";

	/// <inheritdoc />
	public override string CompatibilityId => "VRS";

	/// <inheritdoc />
	public override string Description => "The garsalin Verso";

	/// <inheritdoc />
	public override IDeviceFamily DeviceFamily => new VersoFamily();

	/// <inheritdoc />
	public override string Manufacturer => "Garsalin";

	/// <inheritdoc />
	public override string Name => "Verso";

	/// <inheritdoc />
	public override string ShortName => "Verso";

	/// <inheritdoc/>
	public override string UniqueId => UNIQUE_ID;
	#endregion
	#endregion

	#region Constructor & Destructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VersoModel" /> class.
	/// </summary>
	public VersoModel()
	{
		// ReferenceFwVersion is get-only, so this is its only assignment, made once per model
		// instance.
		this.ReferenceFwVersion = new FirmwareReference("1.0.0.11", this);
	}
	#endregion

	#region BaseEntityModel implementation
	/// <inheritdoc />
	protected override void InitializePeriodicInvokes()
	{ }

	/// <inheritdoc />
	protected override IEntity InternalCreateEntity(Guid? id) => new VersoEntity(this, id);

	/// <inheritdoc />
	protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		=> m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details);

	/// <inheritdoc />
	protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details);
	#endregion

	#region IEntityModel implementation
	/// <inheritdoc />
	public override Type GetCreateEntityType() => typeof(VersoEntity);
	#endregion

	#region IEventDefinitionProvider implementation
	/// <inheritdoc />
	public IEnumerable<EventDefinition> GetEventDefinitions() => VersoEvents.GetEventDefinitions();
	#endregion

	#region IFirmwareUpdatable implementation
	/// <inheritdoc />
	public string FirmwareUpdateFeedUrl
	{
		// Reads global state on each call, so two reads can return different URLs if the version
		// type changes in between.
		get
		{
			// The version type is read once and used both for the switch and the Beta fallback
			// test, so both decisions see the same value.
			var versionType = FirmwareDownloadManager.Istance.FirmwareUpdateVersionType;
			// Beta and EarlyAccess share the lab feed and RC has its own; Final and any other
			// value fall through to the default feed.
			var feedUrl = versionType switch
			{
				VersionType.Beta => FIRMWARE_FEED_URL_BETA,
				VersionType.EarlyAccess => FIRMWARE_FEED_URL_BETA,
				VersionType.RC => FIRMWARE_FEED_URL_RC,
				_ => FIRMWARE_FEED_URL
			};

			// Only Beta gets the reachability fallback; EarlyAccess keeps the lab feed even if it
			// cannot be reached.
			if (versionType == VersionType.Beta)
			{
				// The reachability check runs on every read while the version type is Beta.
				if (WebConnection.IsReachable(feedUrl) == false)
					feedUrl = FIRMWARE_FEED_URL_PUBLIC_BETA;
			}

			// With the identifier "VRS", every {0} becomes VRS, so the public-beta template ends
			// in m=VRS.
			return string.Format(feedUrl, this.FirmwareModelIdentifier);
		}
	}

	/// <inheritdoc />
	public string FirmwareModelIdentifier => "VRS";
	#endregion

	#region IProvideFirmwareFeedInfo implementation
	/// <inheritdoc />
	public IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity) => new VersoHttpFirmwareUpdateHandler(entity, this.WaitOthersUploadsToFinalizeFw);
	#endregion

	#region IProvideFwVersionParse implementation
	/// <inheritdoc />
	public FirmwareVersion ParseFirmwareVersion(string firmwareVersionString)
		=> FirmwareVersion.TryParse(firmwareVersionString, out var result) ? result : FirmwareVersion.Empty;

	/// <inheritdoc />
	public FirmwareReference? ReferenceFwVersion { get; }
	#endregion

	#region ISupportUniversoModel implementation
	/// <inheritdoc />
	public bool RequireVersoToSupport => false;
	#endregion

	#region ISupportPrivomexQuickIp implementation
	/// <inheritdoc />
	public override Command IdentificationCommand => new Blink();
	
	/// <inheritdoc />
	public override int IdentificationTimeOut
		=> 10; // Seconds
	#endregion

	#region ISupportUniversoModel implementation
	/// <summary>
	/// Serialized through the camel-case resolver, these become modelId, serial and easySwapId in
	/// the JSON.
	/// </summary>
	record universoDeployDeviceInfo(string ModelId, string Serial, string EasySwapId);

	/// <summary>
	/// Serialized as projectInfo and devices; disabling sends an empty projectInfo and an empty
	/// devices array.
	/// </summary>
	record universoDeployParams(string ProjectInfo, List<universoDeployDeviceInfo> Devices);

	/// <summary>
	/// Returns true only when the POST completes with a success status; any exception from building
	/// the body, creating the client or sending is logged and turned into false.
	/// </summary>
	static async Task<bool> deployUniverso(string host, IPAddress? localAddress, string projectInfo, IEnumerable<(string modelId, string serial, string easyswapId)> devices)
	{
		// Declared before the try so finally can reach it; it stays null if an exception occurs
		// before the client is created, hence the null-conditional dispose.
		HttpClient? httpClient = default;
		try
		{
			// The caller's tuples are copied into records once, so the body reflects the sequence
			// as it was at this point.
			var deviceList = devices.Select(x => new universoDeployDeviceInfo(x.modelId, x.serial, x.easyswapId)).ToList();

			var deployParams = new universoDeployParams(projectInfo, deviceList);
			// Formatting.None gives compact single-line JSON.
			var content = JsonConvert.SerializeObject(deployParams, Formatting.None, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });

			// A new client is made per call and bound to the entity's local address, which may be
			// null.
			httpClient = HttpClientFactory.CreatePermissive(localAddress);

			// Uses plain HTTP on the host text from the entity's CommunicationAddress; the
			// response body is not read.
			var response = await httpClient.PostAsync($"http://{host}/cloud/deploy", new StringContent(content, Encoding.UTF8, "application/json"));
			// A non-success status gives false without an exception.
			return response.IsSuccessStatusCode;
		}
		catch (Exception ex)
		{
			// The exception is only logged, so callers see just false and cannot tell a network
			// failure from a serialization failure.
			ex.LogAsError();
			return false;
		}
		finally
		{
			// Runs on success, on a non-success status and on an exception alike, so the per-call
			// client is disposed on every path.
			httpClient?.Dispose();
		}
	}

	/// <inheritdoc />
	public bool DisableUniverso(RemoteEntity entity, RemoteableEntity remoteable) => deployUniverso(entity.CommunicationAddress.ToString(), entity.GetLocalCommunicationAddress(), string.Empty, new List<(string modelId, string serial, string easyswapId)> { }).GetAwaiter().GetResult();

	/// <inheritdoc />
	public bool EnableUniverso(RemoteEntity entity, RemoteableEntity remoteable, Guid siteId, List<(string modelId, string serial, string easyswapId)> otherDevices) => deployUniverso(entity.CommunicationAddress.ToString(), entity.GetLocalCommunicationAddress(), siteId.ToString("D"), otherDevices).GetAwaiter().GetResult();

	/// <inheritdoc />
	public bool HasUniversoProtocolEnabled(RemoteEntity entity) => true;
	#endregion
}

/// <summary>
/// Provides details about the Verso family.
/// </summary>
public class VersoFamily : DeviceFamily
{
	#region Constructor & Destructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VersoFamily" /> class.
	/// </summary>
	public VersoFamily()
		: base("{008412AD-CB22-4CA7-AFEF-D907447E5216}")
	{ }
	#endregion
}
