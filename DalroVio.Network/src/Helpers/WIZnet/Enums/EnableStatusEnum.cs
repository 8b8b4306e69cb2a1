namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// An option switched off or on.
/// </summary>
public enum EnableStatusEnum
{
	Disabled = 0,
	Enabled = 1
}
