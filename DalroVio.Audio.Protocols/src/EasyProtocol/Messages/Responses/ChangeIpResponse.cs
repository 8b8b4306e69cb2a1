/*
 * Decodes a change-IP reply into address, mask and gateway. Fewer than three parameters fails
 * decoding; otherwise the base class decides the result.
 */
using System.Net;

namespace DalroVio.Audio.Protocols.EasyProtocol.Messages.Responses;

public class ChangeIpResponse : EasyIncomingMessage
{
    public const string COMMAND_ID = "CHANGEIPRESP";

    public IPAddress Gateway { get; private set; } = IPAddress.None;

    public IPAddress Ip { get; private set; } = IPAddress.None;

    public IPAddress NetMask { get; private set; } = IPAddress.None;

    public ChangeIpResponse(byte[] buffer, int offset, int count) : base(6, buffer, offset, count)
    {
    }

    protected override bool DecodeParameters(string[] parameters)
    {
        if (parameters.Length < 3) return false;
        // Each field falls back to IPAddress.None when unparsable. The handler reads an Ip of None
        // as DHCP, so a bad address and a DHCP reply look the same.
        Ip = IPAddress.TryParse(parameters[0], out var ip) ? ip : IPAddress.None;
        NetMask = IPAddress.TryParse(parameters[1], out var mask) ? mask : IPAddress.None;
        Gateway =IPAddress.TryParse(parameters[2], out var gateway) ? gateway : IPAddress.None;;

        return base.DecodeParameters(parameters);
    }
}
