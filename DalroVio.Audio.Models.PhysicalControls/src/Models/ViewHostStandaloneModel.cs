/*
 * Describes the standalone views host server as an entity model built on the shared 4221
 * updateable base with Universo support. It supplies fixed identity strings, turns off detailed
 * entities and creates ViewHostStandaloneEntity instances. Firmware settings are the "VH"
 * identifier, the "/ss/update" path and a feed URL chosen by the global download manager's version
 * type. GetFirmwareReference builds its reference from MinimumFirmwareVersion with major-greater
 * comparison allowed. IdentificationCommand is null, so this model supplies no identification
 * command.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.FirmwareUpdate;
using DalroVio.Versioning;

namespace DalroVio.Audio.Models.PhysicalControls.Models;

using Common;
using Entities;
using Entities.InstallSys;
using Entities.PhysicalEntities;
using DalroVio.Entities.Firmware;

/// <summary>
/// Represents a ViewHost Standalone device.
/// </summary>
public class ViewHostStandaloneModel : Base4221UpdateableModel.WithUniverso, IViewHostStandaloneModel
{
	#region Fields
	/// <summary>
	/// Nothing is ever added to this map, so looking up any StateDescriptor always returns false.
	/// </summary>
	static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new ();
	/// <summary>
	/// Holds four fixed entries shared by every instance, with ProductInfo set to "VHost"; other
	/// enum values find nothing.
	/// </summary>
	static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new ()
														 {
															 { StateDetailsEnum.ProductInfo, new StateDetails<string>("VHost") },
															 { StateDetailsEnum.ModelDescription, new StateDetails<string>(string.Empty) },
															 { StateDetailsEnum.Part_Number, new StateDetails<string>(string.Empty) },
															 { StateDetailsEnum.IsConfigurationModePossible, new BooleanStateDetails(false) }
														 };
	#endregion
	#region Properties
	/// <inheritdoc />
	public virtual bool SupportInstSys => true;

	#region BaseEntityModel implementation
	/// <inheritdoc />
	public override bool AreEntitiesDetailed => false;

	/// <inheritdoc />
	public override bool AreEntitiesDetailedFromWidget => false;

	/// <inheritdoc/>
	public override string Category => "Servers";

	/// <inheritdoc />
	public override string CompatibilityId => "STANDALONE";

	/// <inheritdoc />
	public override string Description => "The Garsalin standalone server";

	/// <inheritdoc />
	public override IDeviceFamily DeviceFamily => new ViewHostStandaloneFamily();

	/// <inheritdoc />
	public override string Manufacturer => "Garsalin";

	/// <inheritdoc />
	public override string Name => "PC Views Host";

	/// <inheritdoc />
	public override string ShortName => "VH";

	/// <inheritdoc/>
	public override string UniqueId => "NORLETOR_STANDALONE";
	#endregion

	#region IFirmwareUpdatable implementation
	/// <inheritdoc />
	public Version MinFwVersionUpdateable => new (1, 3, 5, 18);

	/// <inheritdoc />
	public override string FirmwareModelIdentifier => "VH";

	/// <inheritdoc />
	public override string FirmwareUpdateFeedUrl
	{
		// Unlike the Verso model, this getter has no reachability fallback and no placeholder
		// formatting.
		get
		{
			// Beta and EarlyAccess share one feed and RC has its own; Final and any unlisted value
			// give the same feed, so the default arm acts as the release feed. All URLs name the
			// x64 platform whatever the host is.
			var feedUrl = FirmwareDownloadManager.Istance.FirmwareUpdateVersionType switch
			{
				VersionType.Final => "https://www.firmware-vendor.example/0/viewshostupdate/feed.php?platform=x64",
				VersionType.Beta or VersionType.EarlyAccess => "https://download.firmware-vendor.example/Lab/ViewsHost/ViewsHostBetaFeed_x64.xml",
				VersionType.RC => "https://download.firmware-vendor.example/RcBuild/ViewsHost/ViewsHostRCFeed_x64.xml",
				_ => "https://www.firmware-vendor.example/0/viewshostupdate/feed.php?platform=x64"
			};

			// The chosen URL is returned unchanged, and it is picked again on every read.
			return feedUrl;
		}
	}

	/// <inheritdoc />
	public override string FirmwareUpdateUrl => "/ss/update";
	#endregion

	#region IProvideFwVersionParse implementation
	/// <inheritdoc />
	public override FirmwareReference GetFirmwareReference() => new (MinimumFirmwareVersion, this, compareMode: FirmwareReference.CompareMode.AllowMajorGreater);
	#endregion

	#region ISupportPrivomexQuickIp implementation
	/// <inheritdoc />
	public override Command IdentificationCommand => null;
	
	/// <inheritdoc />
	public override int IdentificationTimeOut
		=> 10; // Seconds
	#endregion

	#region ISupportUpdateRestriction implementation
	/// <inheritdoc/>
	public override string MinimumFirmwareVersion => "3.0.0.129";
	#endregion
	#endregion

	#region Constructor & Destructor
	#endregion
	#region BaseEntityModel implementation
	/// <inheritdoc />
	protected override void InitializePeriodicInvokes()
	{ }

	/// <inheritdoc />
	protected override IEntity InternalCreateEntity(Guid? id) => new ViewHostStandaloneEntity(this, id);

	/// <inheritdoc />
	protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
		=> m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details);

	/// <inheritdoc />
	protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details);
	#endregion

	#region IEntityModel implementation
	/// <inheritdoc />
	public override Type GetCreateEntityType()
		=> typeof(ViewHostStandaloneEntity);
	#endregion
}

/// <summary>
/// Provides details about the ViewHost Standalone family.
/// </summary>
public class ViewHostStandaloneFamily : DeviceFamily
{
	#region Constructor & Destructor
	/// <summary>
	/// Initializes a new instance of the <see cref="ViewHostStandaloneFamily" /> class.
	/// </summary>
	public ViewHostStandaloneFamily()
		: base("{703EBA44-1B72-4D0F-9D39-7ACA4BA2F0EC}")
	{ }
	#endregion
}
