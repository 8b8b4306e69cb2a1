namespace DalroVio.Audio.Models.PhysicalControls.Models;

using DalroVio.Network;

/// <summary>
/// Sends a new firmware to a Verso: it takes the update route of the 4221 install-sys server that runs on it, the
/// route the views host model names.
/// </summary>
internal sealed class VersoHttpFirmwareUpdateHandler : Http4221FirmwareUpdateHandler
{
	#region Fields
	const string UPDATE_URL = "/ss/update";
	#endregion

	#region Constructor & Destructor
	/// <summary>
	/// Initializes a new instance of the <see cref="VersoHttpFirmwareUpdateHandler" /> class.
	/// </summary>
	public VersoHttpFirmwareUpdateHandler(RemoteEntity entity, bool waitOthersUploadsToFinalizeFw)
		: base(entity, UPDATE_URL, waitOthersUploadsToFinalizeFw)
	{ }
	#endregion
}
