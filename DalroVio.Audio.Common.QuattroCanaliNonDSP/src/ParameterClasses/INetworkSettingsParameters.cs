using System.Net;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses
{
    /// <summary>
    /// Addressing mode and IPv4 settings of the device.
    /// </summary>
    public interface INetworkSettingsParameters
    {
        NetworkMode AddressingMode { get; }
        IPAddress IpAddress { get; }
        IPAddress SubnetMask { get; }
        IPAddress Gateway { get; }
    }
}
