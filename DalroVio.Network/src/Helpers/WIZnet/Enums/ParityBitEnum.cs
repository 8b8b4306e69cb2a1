namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// Serial parity.
/// </summary>
public enum ParityBitEnum
{
	None = 0,
	Odd = 1,
	Even = 2
}
