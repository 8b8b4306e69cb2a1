namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// Data bits of a serial character.
/// </summary>
public enum DataBitEnum
{
	SevenBits = 0,
	EightBits = 1
}
