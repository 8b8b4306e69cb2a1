namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// Asks the device for the settings of its network interfaces; it has no parameters.
/// </summary>
public class GetIpRequest : EasyOutgoingMessage
{
    public const string COMMAND_ID = "GETIPREQ";

    public GetIpRequest(string macAddress, int messageId) : base(COMMAND_ID, macAddress, messageId)
    {
    }

    protected override IEnumerable<string> GetParameters()
    {
        return Array.Empty<string>();
    }
}
