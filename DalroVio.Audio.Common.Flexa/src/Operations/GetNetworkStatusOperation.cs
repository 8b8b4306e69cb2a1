/*
 * Describes the device network status: DNS, gateway, NTP and one NetInterface entry for each
 * reported interface. Each entry parses its identifier into an interface kind and a routing type,
 * and its addresses are filled in afterwards.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Network.Abstraction;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary>
    /// Represents the return value of a "NetworkStatusCommand".
    /// </summary>
    public class GetNetworkStatusOperation : BaseOperation
    {
        public IPAddress DNS { get; set; }
        public IPAddress Gateway { get; set; }
        /// <summary>
        /// Created empty, and callers add entries to it.
        /// </summary>
        public List<NetInterface> Interfaces { get; }
        public string NTP { get; set; }

        public GetNetworkStatusOperation()
        {
            Interfaces = new List<NetInterface>();
        }

        public class NetInterface
        {
            public FlexaNetworkInterface Interface { get; }
            public string InterfaceId { get; }
            public IPAddress Ip { get; set; }
            public PhysicalAddress MacAddress { get; set; }
            public IPAddress NetMask { get; set; }
            public IPAddress Gateway { get; set; }
            public NetworkRouting Type { get; }

            /// <summary>
            /// Splits the identifier at ':' and uses the first part to choose the interface and the
            /// second part to choose the routing. For example, "eth0:dynamic" gives Eth0 and
            /// Dynamic, "wifi" gives Wifi and Static, and "eth1:dynamic" gives Undefined and
            /// Dynamic. A null identifier throws when Split is called.
            /// </summary>
            public NetInterface(string interfaceId)
            {
                InterfaceId = interfaceId;

                var found = interfaceId.Split(':');

                switch (found[0])
                {
                    case "eth0":
                        Interface = FlexaNetworkInterface.Eth0;
                        break;

                    case "dante-0":
                        Interface = FlexaNetworkInterface.Dante0;
                        break;
                    case "dante-1":
                        Interface = FlexaNetworkInterface.Dante1;
                        break;

                    case "wifi":
                        Interface = FlexaNetworkInterface.Wifi;
                        break;

                    // Any name that is not listed, including a different case such as "ETH0", maps
                    // to Undefined.
                    default:
                        Interface = FlexaNetworkInterface.Undefined;
                        break;
                }

                // Only an exact "dynamic" second part selects Dynamic, and any parts after the
                // second are ignored.
                if (found.Length > 1 && found[1] == @"dynamic")
                {
                    Type = NetworkRouting.Dynamic;
                }
                else
                {
                    Type = NetworkRouting.Static;
                }
            }
        }
    }
}
