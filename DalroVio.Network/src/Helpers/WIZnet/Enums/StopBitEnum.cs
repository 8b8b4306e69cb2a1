namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// Serial stop bits.
/// </summary>
public enum StopBitEnum
{
	OneBit = 0,
	TwoBits = 1
}
