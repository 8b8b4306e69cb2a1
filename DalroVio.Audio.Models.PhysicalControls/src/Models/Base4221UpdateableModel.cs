namespace DalroVio.Audio.Models.PhysicalControls.Models;

using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Network;
using FirmwareUpdateType = DalroVio.FirmwareUpdateType;

/// <summary>
/// Base of the models of the 4221 family whose devices take a new firmware over HTTP: the file goes to the device's
/// update route (<see cref="FirmwareUpdateUrl" />) on its install-sys server port, and a device fits the model from the
/// minimum firmware version on.
/// </summary>
public abstract class Base4221UpdateableModel : BaseRemoteableEntityModel, IFirmwareUpdatableModel, IProvideFirmwareReferences
{
	#region Nested types
	/// <summary>
	/// A 4221 model whose devices can join a Universo site.
	/// </summary>
	public abstract class WithUniverso : Base4221UpdateableModel
	{ }
	#endregion

	#region Properties
	#region IFirmwareUpdatableModel implementation
	/// <inheritdoc />
	public abstract string FirmwareModelIdentifier { get; }

	/// <inheritdoc />
	public abstract string FirmwareUpdateFeedUrl { get; }

	/// <summary>
	/// The device's route that takes the firmware file.
	/// </summary>
	public abstract string FirmwareUpdateUrl { get; }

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

	#region IProvideFirmwareReferences implementation
	/// <inheritdoc />
	public FirmwareReference ReferenceFwVersion => GetFirmwareReference();
	#endregion

	#region ISupportUpdateRestriction implementation
	/// <summary>
	/// The lowest firmware version a device of this model must run.
	/// </summary>
	public abstract string MinimumFirmwareVersion { get; }
	#endregion
	#endregion

	#region IFirmwareUpdatableModel implementation
	/// <inheritdoc />
	public IFirmwareUpdateHandler CreateUpdateHandler(RemoteEntity entity)
		=> new Http4221FirmwareUpdateHandler(entity, FirmwareUpdateUrl, WaitOthersUploadsToFinalizeFw);
	#endregion

	#region IProvideFwVersionParse implementation
	/// <summary>
	/// The firmware reference of this model, built from <see cref="MinimumFirmwareVersion" />.
	/// </summary>
	public abstract FirmwareReference GetFirmwareReference();
	#endregion
}
