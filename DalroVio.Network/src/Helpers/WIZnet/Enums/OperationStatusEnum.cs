namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// What the module is doing, reported by name.
/// </summary>
public enum OperationStatusEnum
{
	BOOT = 0,
	OPEN = 1,
	CONNECT = 2,
	UPGRADE = 3,
	ATMODE = 4
}
