namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// The serial speed, sent as its index.
/// </summary>
public enum BaudRateEnum
{
	Baud300 = 0,
	Baud600 = 1,
	Baud1200 = 2,
	Baud1800 = 3,
	Baud2400 = 4,
	Baud4800 = 5,
	Baud9600 = 6,
	Baud14400 = 7,
	Baud19200 = 8,
	Baud28800 = 9,
	Baud38400 = 10,
	Baud57600 = 11,
	Baud115200 = 12,
	Baud230400 = 13,
	Baud460800 = 14
}
