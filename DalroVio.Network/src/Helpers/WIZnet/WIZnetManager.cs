using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network.Helpers.WIZnet.Commands;
using DalroVio.Network.Helpers.WIZnet.Commands.CommandModeSwitchSettings;
using DalroVio.Network.Helpers.WIZnet.Commands.DataUARTSettings;
using DalroVio.Network.Helpers.WIZnet.Commands.DeviceInformation;
using DalroVio.Network.Helpers.WIZnet.Commands.Discovery;
using DalroVio.Network.Helpers.WIZnet.Commands.NetworkSettings;
using DalroVio.Network.Helpers.WIZnet.Commands.Options;
using DalroVio.Network.Helpers.WIZnet.Commands.SerialDataPackingOptions;
using DalroVio.Network.Helpers.WIZnet.Interfaces;
using DalroVio.Network.Helpers.WIZnet.Models;
using DalroVio.Network.Helpers.WIZnet.Enums;

namespace DalroVio.Network.Helpers.WIZnet;

/// <summary>
/// Speaks the WIZnet configuration protocol over UDP: asks a module for its settings and reads
/// the reply (the same "code + parameter + CRLF" commands, after the MA and PW headers) into a
/// WIZnet model. Every command type registers its code here when an instance is built.
/// </summary>
public static class WIZnetManager
{
	/// <summary>
	/// The UDP port WIZnet modules take configuration packets on.
	/// </summary>
	public const int SEARCH_PORT = 50001;

	private static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromSeconds(2);
	private static readonly Dictionary<string, Type> m_handlers = new();

	/// <summary>
	/// A module answered and its model was read.
	/// </summary>
	public static event EventHandler<Models.WIZnet>? OnWiznetUpdated;

	internal static void RegisterHandler(string command, Type type)
	{
		lock (m_handlers)
		{
			m_handlers[command] = type;
		}
	}

	/// <summary>
	/// Asks the module at address (an IPAddress) for its settings; false when it is not an IP
	/// address or nothing answered in time.
	/// </summary>
	public static bool TryDiscoveryDevice(object address, out Models.WIZnet device)
	{
		device = null!;
		return address is IPAddress ip && TryDiscoveryDevice(new IPEndPoint(ip, SEARCH_PORT), DEFAULT_TIMEOUT, out device);
	}

	public static bool TryDiscoveryDevice(IPEndPoint endPoint, TimeSpan timeout, out Models.WIZnet device)
	{
		device = null!;
		try
		{
			using var client = new UdpClient(endPoint.AddressFamily) { EnableBroadcast = true };
			byte[] request = CreateQueryPacket().Serialize();
			client.Send(request, request.Length, endPoint);

			Task<UdpReceiveResult> receive = client.ReceiveAsync();
			if (!receive.Wait(timeout))
			{
				return false;
			}

			Models.WIZnet? parsed = Parse(receive.Result.Buffer);
			if (parsed == null)
			{
				return false;
			}

			device = parsed;
			OnWiznetUpdated?.Invoke(null, device);
			return true;
		}
		catch (Exception ex) when (ex is SocketException || ex is AggregateException || ex is ObjectDisposedException)
		{
			LogManager.WriteNetworkTrace($"WIZnet module at {endPoint} did not answer ({ex.Message})");
			return false;
		}
	}

	/// <summary>
	/// Sends the module with the given MAC its addressing: DHCP, or a static address, mask and gateway. The
	/// set values make the packet store the settings and reboot the module. False when the packet cannot be
	/// sent (the module answers nothing to a set).
	/// </summary>
	public static bool TrySetNetworkSettings(IPEndPoint endPoint, PhysicalAddress macAddress, IPAddressAllocationModeEnum mode,
		IPAddress? ipAddress, IPAddress? subnetMask, IPAddress? gateway)
	{
		var packet = new Packet(macAddress);
		packet.Commands.Add(new IPAddressAllocationMethod { Param = mode });
		if (mode == IPAddressAllocationModeEnum.Static)
		{
			packet.Commands.Add(new LocalIPAddress { Param = ipAddress });
			packet.Commands.Add(new SubnetMask { Param = subnetMask });
			packet.Commands.Add(new GatewayAddress { Param = gateway });
		}

		try
		{
			using var client = new UdpClient(endPoint.AddressFamily) { EnableBroadcast = true };
			byte[] request = packet.Serialize();
			client.Send(request, request.Length, endPoint);
			return true;
		}
		catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
		{
			LogManager.WriteNetworkTrace($"WIZnet module at {endPoint} could not be set ({ex.Message})");
			return false;
		}
	}

	/// <summary>
	/// A broadcast packet asking for every setting the model holds.
	/// </summary>
	public static Packet CreateQueryPacket(PhysicalAddress? macAddress = null)
	{
		var packet = new Packet(macAddress);
		foreach (IWIZnetCommand command in new IWIZnetCommand[]
		         {
			         new MacAddress(), new FirmwareVersion(), new OperationStatus(), new LocalIPAddress(), new SubnetMask(),
			         new GatewayAddress(), new DNSServerAddress(), new IPAddressAllocationMethod(), new NetworkOperationMode(),
			         new LocalPortNumber(), new RemoteIPAddress(), new RemotePortNumber(), new BaudRate(), new DataBit(),
			         new ParityBit(), new StopBit(), new FlowControl(), new CharDelimiter(), new SizeDelimiter(),
			         new TimeDelimiter(), new CommandModeSwitchCodeEnable(), new TCPKeepAliveEnable()
		         })
		{
			packet.Commands.Add(command);
		}

		return packet;
	}

	/// <summary>
	/// Reads a module's reply into its model; null when the reply names no MAC address. Codes that
	/// are not known, or whose parameter does not read, are skipped.
	/// </summary>
	public static Models.WIZnet? Parse(byte[] reply)
	{
		var commands = new List<IWIZnetCommand>();
		int index = 0;
		while (index + 2 <= reply.Length)
		{
			string code = Encoding.ASCII.GetString(reply, index, 2);
			int start = index + 2;
			int end;
			if (code == MA.MA_COMMAND || code == MacAddress.MAC_ADDRESS_COMMAND)
			{
				// A MAC address may travel as six raw bytes, which can hold CR or LF themselves.
				end = reply.Length >= start + 8 && reply[start + 6] == '\r' && reply[start + 7] == '\n'
					? start + 6
					: IndexOfCrLf(reply, start);
			}
			else
			{
				end = IndexOfCrLf(reply, start);
			}

			if (end < 0)
			{
				break;
			}

			byte[] param = reply.ToSubArray(start, end - start);
			index = end + 2;

			IWIZnetCommand? command = CreateCommand(code);
			if (command == null || param.Length == 0)
			{
				continue;
			}

			try
			{
				command.LoadParam(param);
				commands.Add(command);
			}
			catch (Exception ex) when (ex is InvalidDataException || ex is FormatException || ex is ArgumentException || ex is OverflowException)
			{
				LogManager.WriteNetworkTrace($"WIZnet reply: '{code}' parameter ignored ({ex.Message})");
			}
		}

		PhysicalAddress? mac = commands.OfType<MacAddress>().FirstOrDefault()?.Param ?? commands.OfType<MA>().FirstOrDefault()?.Param;
		if (mac == null)
		{
			return null;
		}

		var device = new Models.WIZnet(mac);
		foreach (IWIZnetCommand command in commands)
		{
			Apply(device, command);
		}

		return device;
	}

	private static IWIZnetCommand? CreateCommand(string code)
	{
		Type? type;
		lock (m_handlers)
		{
			m_handlers.TryGetValue(code, out type);
		}

		return type == null ? null : Activator.CreateInstance(type, true) as IWIZnetCommand;
	}

	private static void Apply(Models.WIZnet device, IWIZnetCommand command)
	{
		switch (command)
		{
			case LocalIPAddress c: device.IpAddress = c.Param; break;
			case SubnetMask c: device.SubnetMask = c.Param; device.SubnetIPAddress = c.Param; break;
			case GatewayAddress c: device.Gateway = c.Param; break;
			case DNSServerAddress c: device.DNSAddress = c.Param; break;
			case IPAddressAllocationMethod c: device.IPAddressAllocationMode = c.Param; break;
			case NetworkOperationMode c: device.NetworkOperationMode = c.Param; break;
			case LocalPortNumber c: device.LocalPortNumber = c.Param; break;
			case RemoteIPAddress c: device.RemoteIPAddress = c.Param; break;
			case RemotePortNumber c: device.RemotePortNumber = c.Param; break;
			case BaudRate c: device.BaudRate = c.Param; break;
			case DataBit c: device.DataBit = c.Param; break;
			case ParityBit c: device.ParityBit = c.Param; break;
			case StopBit c: device.StopBit = c.Param; break;
			case FlowControl c: device.FlowControl = c.Param; break;
			case CharDelimiter c: device.CharDelimiter = c.Param; break;
			case SizeDelimiter c: device.SizeDelimiter = c.Param; break;
			case TimeDelimiter c: device.TimeDelimiter = c.Param; break;
			case FirmwareVersion c: device.FirmwareVersion = c.Param; break;
			case CommandModeSwitchCodeEnable c: device.CommandModeSwitchCode = c.Param; break;
			case TCPKeepAliveEnable c: device.TCPKeepAlive = c.Param; break;
		}
	}

	private static int IndexOfCrLf(byte[] data, int start)
	{
		for (int i = start; i + 1 < data.Length; i++)
		{
			if (data[i] == '\r' && data[i + 1] == '\n')
			{
				return i;
			}
		}

		return -1;
	}
}
