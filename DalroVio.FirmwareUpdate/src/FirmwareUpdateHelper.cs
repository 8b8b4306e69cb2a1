using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.FirmwareUpdate.Model;

namespace DalroVio.FirmwareUpdate;

public static class FirmwareUpdateHelper
{
	/// <summary>
	/// The device runs the newest firmware offered for its model (<see cref="FirmwareDownloadManager" />)
	/// or a newer one; false when it runs an older one or no firmware is known for the model.
	/// </summary>
	public static bool IsFirmwareUpdated(BaseFirmwareUpdateableEntity entity)
	{
		return isFirmwareUpdated(entity.FirmwareVersion, entity.Model);
	}

	/// <inheritdoc cref="IsFirmwareUpdated(BaseFirmwareUpdateableEntity)" />
	public static bool IsFirmwareUpdated(RemoteableEntity entity)
	{
		return entity.Model is IFirmwareUpdatableModel model &&
		       isFirmwareUpdated(FirmwareVersionHelper.GetFirmwareVersion(entity.FirmwareVersion, model), model);
	}

	private static bool isFirmwareUpdated(FirmwareVersion firmwareVersion, IFirmwareUpdatableModel model)
	{
		Version? latest = FirmwareDownloadManager.Istance.GetFirmwareInfo(model.FirmwareModelIdentifier)?.FwDetails.FwVersion;
		return latest != null && firmwareVersion >= new FirmwareVersion(latest);
	}
}
