namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// How the module takes its IP address.
/// </summary>
public enum IPAddressAllocationModeEnum
{
	Static = 0,
	Dhcp = 1
}
