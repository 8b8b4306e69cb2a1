using DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Requests;

/// <summary>
/// A request the device sends on its own (its identify button): "1" asks the program to show
/// the device, "0" does not.
/// </summary>
public class IdentifyIncomingRequest : EasyIncomingMessage, IEventMessage
{
    public bool Identify { get; private set; }

    public IdentifyIncomingRequest(byte[] buffer, int offset, int count) : base(6, buffer, offset, count)
    {
    }

    /// <summary>
    /// Rejects the message when the first parameter is missing or anything other than "0" or "1".
    /// </summary>
    protected override bool DecodeParameters(string[] parameters)
    {
        if (parameters.Length == 0) return false;
        switch (parameters[0])
        {
            case "1":
                Identify = true;
                break;
            case "0":
                Identify = false;
                break;
            default:
                return false;
        }

        return base.DecodeParameters(parameters);
    }
}
