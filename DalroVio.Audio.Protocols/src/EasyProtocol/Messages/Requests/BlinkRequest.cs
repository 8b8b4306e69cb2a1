namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// Starts or stops the identification blink; the parameter is the one the reply echoes: "0"
/// turns the blink off, "1" on.
/// </summary>
public class BlinkRequest : EasyOutgoingMessage
{
    public const string COMMAND_ID = "BLINKREQ";

    public bool TurnOff { get; }

    public BlinkRequest(string macAddress, int messageId, bool turnOff) : base(COMMAND_ID, macAddress, messageId)
    {
        TurnOff = turnOff;
    }

    protected override IEnumerable<string> GetParameters()
    {
        yield return TurnOff ? "0" : "1";
    }
}
