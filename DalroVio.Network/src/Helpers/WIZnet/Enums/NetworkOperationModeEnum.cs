namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// How the module carries serial data on the network.
/// </summary>
public enum NetworkOperationModeEnum
{
	TcpClient = 0,
	TcpServer = 1,
	TcpMixed = 2,
	Udp = 3
}
