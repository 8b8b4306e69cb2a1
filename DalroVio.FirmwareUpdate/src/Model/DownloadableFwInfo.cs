using FirmwareAutoUpdateFeedCommon;

namespace DalroVio.FirmwareUpdate.Model;

/// <summary>
/// The newest firmware of the feed for one device model, and where it stands locally.
/// </summary>
public class DownloadableFwInfo
{
	public FwVersionDetails FwDetails { get; }

	/// <summary>Local path of the downloaded (encrypted) firmware file.</summary>
	public string? FilePathLocal { get; set; }

	/// <summary>Local path of the decrypted firmware file, the one sent to the devices.</summary>
	public string? DecryptedFilePathLocal { get; set; }

	public bool IsDownloadFinished { get; set; }

	public DownloadableFwInfo(FwVersionDetails fwDetails)
	{
		FwDetails = fwDetails;
	}
}
