namespace DalroVio.Network.Helpers.WIZnet.Interfaces;

/// <summary>
/// One command of the WIZnet configuration protocol: a two-letter code, optionally followed by a
/// parameter, ended by CRLF.
/// </summary>
public interface IWIZnetCommand
{
	string? Command { get; }

	byte[] Serialize();

	/// <summary>
	/// True when the command changes a setting, so the packet must save and reboot the module.
	/// </summary>
	bool IncludeStore();

	/// <summary>
	/// Reads the parameter from the bytes a reply carries after the code.
	/// </summary>
	void LoadParam(byte[] data);
}
