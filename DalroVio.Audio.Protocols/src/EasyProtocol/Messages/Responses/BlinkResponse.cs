/*
 * Decodes a blink reply whose first parameter sets TurnOff.
 */
namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;

public class BlinkResponse : EasyIncomingMessage
{
    public const string COMMAND_ID = "BLINKRESP";

    public bool TurnOff { get; private set; }

    public BlinkResponse(byte[] buffer, int offset, int count) : base(6, buffer, offset, count)
    {
    }

    protected override bool DecodeParameters(string[] parameters)
    {
        // Maps "0" to TurnOff true and "1" to false. No parameters, or any other value, fails
        // decoding.
        if (parameters.Length == 0) return false;
        switch (parameters[0])
        {
            case "0":
                TurnOff = true;
                break;
            case "1":
                TurnOff = false;
                break;
            default:
                return false;
        }

        return true;
    }
}
