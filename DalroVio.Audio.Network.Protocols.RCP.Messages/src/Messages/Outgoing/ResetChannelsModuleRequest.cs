/*
 * Builds the 'r' request at priority 3 with 3 retries. Its only payload is the module identifier
 * cast to a byte and passed to WriteAsHexASCIINibble, and GetPayloadString mirrors that for
 * logging.
 */
using DalroVio.Extensions;
using System.IO;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;

public sealed class ResetChannelsModuleRequest : RCRequestMessage
{
	private readonly ModuleIdentifier m_Module;

	public ModuleIdentifier Module
	{
		get { return m_Module; }
	}

	public ResetChannelsModuleRequest(string destinationId, ModuleIdentifier module) : base(destinationId, (byte)'r', 3, 3)
	{
		m_Module = module;
	}

	protected override void EncodePayload(Stream stream)
	{
		stream.WriteAsHexASCIINibble((byte)m_Module);
	}

	protected override string GetPayloadString()
	{
		return ((byte)m_Module).ToHexString(1);
	}
}
