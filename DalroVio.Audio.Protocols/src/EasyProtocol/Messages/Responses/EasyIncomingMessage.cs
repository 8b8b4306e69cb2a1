using System.Text;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;

/// <summary>
/// A text frame of the protocol, as the install-sys discovery writes it: ASCII lines joined by
/// '\n' and ended by a zero byte. The first three lines are the sender MAC, the destination MAC and
/// the command id; the lines after them are the parameters, in order, and the KEY=VALUE tags
/// (<see cref="DiscoveryKeys"/>). The TAG a reply carries is the message id of the request it
/// answers.
/// </summary>
public class EasyIncomingMessage : ResponseMessage
{
    private readonly Dictionary<string, string> m_tags = new(StringComparer.Ordinal);

    public string? CommandId { get; private set; }

    public string? DestinationMacAddress { get; private set; }

    public override string MessageId => CommandId ?? string.Empty;

    /// <summary>
    /// The TAG the device echoes from the request; empty when the frame carries none.
    /// </summary>
    public override string ReferenceId => m_tags.TryGetValue(DiscoveryKeys.TAG_KEY, out var tag) ? tag : string.Empty;

    public string? SenderMacAddress { get; private set; }

    public EasyIncomingMessage(int priority, byte[] buffer, int offset, int count) : base(priority, buffer, offset, count)
    {
    }

    /// <summary>
    /// The PROTOCOL_ID tag of the frame; false when the frame carries none.
    /// </summary>
    public bool TryGetProtocolId(out string protocolId)
    {
        return m_tags.TryGetValue(DiscoveryKeys.PROTOCOL_ID_KEY, out protocolId!);
    }

    /// <summary>
    /// Reads the parameters of the command (tags left out); false rejects the message. The base
    /// accepts any.
    /// </summary>
    protected virtual bool DecodeParameters(string[] parameters)
    {
        return true;
    }

    protected override bool OnDecode(byte[] buffer, int offset, int count, out string sourceId)
    {
        sourceId = string.Empty;
        if (buffer == null || offset < 0 || count <= 0 || buffer.Length < offset + count)
        {
            return false;
        }

        // The text ends at the first zero byte.
        var text = Encoding.ASCII.GetString(buffer, offset, count);
        var end = text.IndexOf('\0');
        if (end >= 0)
        {
            text = text.Substring(0, end);
        }

        var lines = text.Split('\n');
        if (lines.Length < 3)
        {
            return false;
        }

        SenderMacAddress = lines[0];
        DestinationMacAddress = lines[1];
        CommandId = lines[2];
        sourceId = SenderMacAddress;

        var parameters = new List<string>();
        for (var i = 3; i < lines.Length; i++)
        {
            if (isTag(lines[i], out var key, out var value))
            {
                m_tags[key] = value;
            }
            else
            {
                parameters.Add(lines[i]);
            }
        }

        return DecodeParameters(parameters.ToArray());
    }

    /// <summary>
    /// A tag is KEY=VALUE with a key of capitals, digits and '_', as the discovery keys are.
    /// </summary>
    private static bool isTag(string line, out string key, out string value)
    {
        key = value = string.Empty;
        var i = line.IndexOf('=');
        if (i <= 0)
        {
            return false;
        }

        for (var c = 0; c < i; c++)
        {
            var ch = line[c];
            if (!(ch is >= 'A' and <= 'Z' || ch is >= '0' and <= '9' || ch == '_'))
            {
                return false;
            }
        }

        key = line.Substring(0, i);
        value = line.Substring(i + 1);
        return true;
    }
}
