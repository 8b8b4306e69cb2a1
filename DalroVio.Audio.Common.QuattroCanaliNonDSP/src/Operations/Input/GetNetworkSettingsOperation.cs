/*
 * Operation holding network addressing mode, IP address, subnet mask and gateway. Unlike the
 * wrapper operations here, it copies the four values at construction.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;
using System.Net;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input
{
    public class GetNetworkSettingsOperation : Operation, INetworkSettingsParameters
    {
        public NetworkMode AddressingMode { get; private set; }
        public IPAddress IpAddress { get; private set; }
        public IPAddress SubnetMask { get; private set; }
        public IPAddress Gateway { get; private set; }
        /// <summary>
        /// This constructor copies the four values out of the given parameters right away; a null
        /// argument therefore throws here, and later changes to that object are not seen.
        /// </summary>
        public GetNetworkSettingsOperation(INetworkSettingsParameters parameters) : this(parameters.AddressingMode, parameters.IpAddress, parameters.SubnetMask, parameters.Gateway)
        {
        }
        public GetNetworkSettingsOperation(NetworkMode addressingMode, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            AddressingMode = addressingMode;
            IpAddress = ipAddress;
            SubnetMask = subnetMask;
            Gateway = gateway;
        }
    }
}
