/*
 * Builds an outgoing write of network settings to the network-settings block. The payload is one
 * addressing-mode byte followed by the raw bytes of the IP address, subnet mask and gateway. The
 * class also implements INetworkSettingsParameters and stores the arguments as its properties, so
 * an existing request can feed the second constructor.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP.Messages.Outgoing.Write
{
    public class SetNetworkSettingsRequest : BaseOutgoingMessage, INetworkSettingsParameters
    {

        public NetworkMode AddressingMode { get; private set; }
        public System.Net.IPAddress IpAddress { get; private set; }
        public System.Net.IPAddress SubnetMask { get; private set; }
        public System.Net.IPAddress Gateway { get; private set; }
        /// <summary>
        /// computeValue runs inside the base call, before the properties are set, so a null address
        /// throws before any assignment.
        /// </summary>
        public SetNetworkSettingsRequest(int tag32, NetworkMode addressingMode, System.Net.IPAddress ipAddress, System.Net.IPAddress subnetMask, System.Net.IPAddress gateway) : base(tag32, new RCPAdvWriteParametersCollection(new NetworkSettingsAddresses(), computeValue(addressingMode, ipAddress, subnetMask, gateway)))
        {
            this.AddressingMode = addressingMode;
            this.IpAddress = ipAddress;
            this.Gateway = gateway;
            this.SubnetMask = subnetMask;
        }

        /// <summary>
        /// Copies the four values from any INetworkSettingsParameters, including another request of
        /// this type.
        /// </summary>
        public SetNetworkSettingsRequest(int tag32, INetworkSettingsParameters parameters)
            : this(tag32,parameters.AddressingMode, parameters.IpAddress, parameters.SubnetMask, parameters.Gateway){}

        private static byte[] computeValue(NetworkMode addressingMode, System.Net.IPAddress ipAddress, System.Net.IPAddress subnetMask, System.Net.IPAddress gateway)
        {
            // The mode enum is cast straight to one byte. Its numeric value must fit in a byte, or
            // it is truncated.
            var value = new List<byte>() { (byte)addressingMode };
            value.AddRange(ipAddress.GetAddressBytes());
            value.AddRange(subnetMask.GetAddressBytes());
            value.AddRange(gateway.GetAddressBytes());
            return value.ToArray();
        }

    }   
}
