using System.ComponentModel;

namespace DalroVio.Audio.Entities.InstallSys.Enums
{
	/// <summary>
	/// The message kinds the installation system server pushes over its web socket. A frame reads
	/// "PROTOCOL/json": the update manager subscribes with each member's Description and hands the
	/// json to the handlers registered for the upper-cased prefix. No source gives the texts; each
	/// is the member's name in upper case, words split by underscores.
	/// </summary>
	public enum WebSocketProtocol
	{
		[Description("STATE_UPDATE")]
		StateUpdate,

		[Description("CONFIG_UPDATE")]
		ConfigUpdate,

		[Description("IV_APP_VIEWS")]
		IvAppViews
	}
}
