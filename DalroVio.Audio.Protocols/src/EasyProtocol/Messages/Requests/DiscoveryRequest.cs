namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// Asks the device (or, to the broadcast MAC, every device) to answer with DISCOVERYRESP; it
/// carries the empty system id, as the install-sys discovery does.
/// </summary>
public class DiscoveryRequest : EasyOutgoingMessage
{
    /// <summary>
    /// The command id the install-sys discovery sends (InstSysDiscoveryManager.DISCOVERY_REQ_COMMANDID).
    /// </summary>
    public const string COMMAND_ID = "DISCOVERYREQ";

    /// <summary>
    /// No system id (InstSysDiscoveryManager.DISCOVERY_REQ_EMPTY_SYS_ID).
    /// </summary>
    private const string EMPTY_SYSTEM_ID = "0";

    public DiscoveryRequest(string macAddress, int messageId) : base(COMMAND_ID, macAddress, messageId)
    {
    }

    protected override IEnumerable<string> GetParameters()
    {
        yield return EMPTY_SYSTEM_ID;
    }
}
