namespace DalroVio.Network.Helpers.WIZnet.Interfaces;

/// <summary>
/// A WIZnet command with a parameter of type T.
/// </summary>
public interface IWIZnetCommand<T> : IWIZnetCommand
{
	T? Param { get; set; }

	T ParseParam(byte[] data);
}
