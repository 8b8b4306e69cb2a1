/*
 * Builds the 't' request at priority 3 with 3 retries. The payload is the module identifier
 * through WriteAsHexASCIINibble, then the temperature byte through WriteAsHexASCII.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class SetTestTemperatureRequest : RCRequestMessage
{
	private readonly ModuleIdentifier m_Module;
	private readonly byte m_Temperature;

	public ModuleIdentifier Module
	{
		get { return m_Module; }
	}

	public byte Temperature
	{
		get { return m_Temperature; }
	}

	public SetTestTemperatureRequest(string destinationId, ModuleIdentifier module, byte temperature) : base(destinationId, (byte)'t', 3, 3)
	{
		m_Module = module;
		m_Temperature = temperature;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble((byte)m_Module);
		stream.WriteAsHexASCII(m_Temperature);
	}

	/// <summary>
	/// Uses the same two-part layout as EncodePayload, module first, so ToString lists the fields
	/// in the order they are sent.
	/// </summary>
	protected override string GetPayloadString()
	{
		return ((byte)m_Module).ToHexString(1)
			   + m_Temperature.ToHexString();
	}
}
