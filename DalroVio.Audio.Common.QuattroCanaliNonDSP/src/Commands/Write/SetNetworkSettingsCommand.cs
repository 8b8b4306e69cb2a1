using System.Net;

using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Sends the addressing mode and IPv4 settings to the device. They take effect in its
    /// configuration memory only after a StoreNetworkSettingsCommand.
    /// </summary>
    public class SetNetworkSettingsCommand : BaseCommand, INetworkSettingsParameters
    {
        public NetworkMode AddressingMode { get; }
        public IPAddress IpAddress { get; }
        public IPAddress SubnetMask { get; }
        public IPAddress Gateway { get; }

        public SetNetworkSettingsCommand(NetworkMode addressingMode, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            AddressingMode = addressingMode;
            IpAddress = ipAddress;
            SubnetMask = subnetMask;
            Gateway = gateway;
        }
    }
}
