namespace DalroVio.Audio.Models.PhysicalControls.Models;

using System;
using DalroVio.FirmwareUpdate.Handlers;
using DalroVio.Network;

/// <summary>
/// Sends a new firmware to a device of the 4221 family over HTTP: the file goes to the device's update route on its
/// install-sys server port, the port its other 4221 requests use.
/// </summary>
internal class Http4221FirmwareUpdateHandler : HttpFirmwareUpdateHandlerBase
{
	#region Fields
	readonly string m_updateUrl;
	#endregion

	#region Constructor & Destructor
	/// <summary>
	/// Initializes a new instance of the <see cref="Http4221FirmwareUpdateHandler" /> class.
	/// </summary>
	/// <param name="entity">The device to update.</param>
	/// <param name="updateUrl">The device's update route, e.g. "/ss/update".</param>
	/// <param name="waitOthersUploadsToFinalizeFw">The device is finalized only once every other upload has ended.</param>
	public Http4221FirmwareUpdateHandler(RemoteEntity entity, string updateUrl, bool waitOthersUploadsToFinalizeFw)
		: base(entity, waitOthersUploadsToFinalizeFw)
	{
		m_updateUrl = updateUrl;
	}
	#endregion

	#region HttpFirmwareUpdateHandlerBase implementation
	/// <inheritdoc />
	protected override Uri BuildUploadUrl(string firmwarePath)
		=> new($"http://{Entity.CommunicationAddress}:{Entity.InstSysServerPort}{m_updateUrl}");
	#endregion
}
