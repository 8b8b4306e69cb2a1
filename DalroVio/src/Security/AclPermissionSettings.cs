using System;

namespace DalroVio.Security
{
	/// <summary>
	/// The rights a group has on a key (DalroVio.Audio.Common.Flexa's AclPermission), combined as flags. No source gives the device bits: one
	/// bit each, in the order the callers meet them.
	/// </summary>
	[Flags]
	public enum AclPermissionSettings
	{
		Read = 1,
		EditableWrite = 2,
		Execute = 4
	}
}
