namespace DalroVio.Audio.Protocols.DSP4.Messages
{
	/// <summary>
	/// Frame markers of a DSP4 message on the wire: the ASCII start-of-text and end-of-text bytes,
	/// the same ones the escaping leaves reserved.
	/// </summary>
	public enum ControlCharacter : byte
	{
		STX = 0x02,
		ETX = 0x03
	}
}
