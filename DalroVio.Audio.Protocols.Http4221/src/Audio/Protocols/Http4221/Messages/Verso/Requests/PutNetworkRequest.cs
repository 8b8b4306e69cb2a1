/*
 * Carries interface settings and NTP server strings for a network update, with a separate DNS list
 * on each interface.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Protocols.Http4221.Messages.Verso.Requests;

public record PutNetworkRequest(
    List<PutNetworkRequest.NetInterface> Interfaces,
    List<string> Ntp)
{
    public record NetInterface(
        int Id,
        int Mode,
        string Ip,
        string Netmask,
        string Gateway,
        List<string> Dns);
}
