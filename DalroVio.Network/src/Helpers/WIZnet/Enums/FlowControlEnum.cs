namespace DalroVio.Network.Helpers.WIZnet.Enums;

/// <summary>
/// Serial flow control.
/// </summary>
public enum FlowControlEnum
{
	None = 0,
	XonXoff = 1,
	RtsCts = 2
}
