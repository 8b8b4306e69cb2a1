using System.Linq;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    /// <summary>
    /// The control network of a Flexa amplifier: the Ethernet port (with gateway, DNS and NTP
    /// server) and, on models with Wi-Fi, the hotspot the amplifier offers. The values are the
    /// ones the network status replies report; changes go to the device through
    /// NetworkApplyHelper.
    /// </summary>
    public class Networking : BlockBase
    {
        /// <summary>
        /// The Ethernet port of the amplifier.
        /// </summary>
        public class EthernetInterface : DanteNetInterface.WithGateway, INetworkInterfaceWithDNS
        {
            public IRemoteComponent<IPAddress> CurrentDNS { get; }

            IRemoteComponent<IPAddress> INetworkInterfaceWithDNS.StaticDNS => CurrentDNS;

            /// <summary>
            /// The NTP server the amplifier synchronizes its clock with.
            /// </summary>
            public RemoteComponent<string> EthernetNTP { get; }

            public EthernetInterface(string blockId, IComponentContainer parent) : base(blockId, parent)
            {
                CurrentDNS = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), "dns");
                AddComponent(CurrentDNS);

                EthernetNTP = new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "ntp");
                AddComponent(EthernetNTP);
            }

            public override void GetNetworkStatusOperationHandler(GetNetworkStatusOperation operation, GetNetworkStatusOperation.NetInterface interfaceData)
            {
                base.GetNetworkStatusOperationHandler(operation, interfaceData);
                // The DNS and NTP server are reported once for the whole reply.
                CurrentDNS.UpdateRemoteState(operation.DNS ?? IPAddress.Any);
                if (operation.NTP != null)
                    EthernetNTP.UpdateRemoteState(operation.NTP);
            }
        }

        /// <summary>
        /// The Wi-Fi hotspot of the amplifier: its address, the range it gives to clients and
        /// its radio and security settings.
        /// </summary>
        public class WiFiHotspotInterface : DanteNetInterface
        {
            public RemoteComponent<WifiChannel> WifiChannel { get; }
            public RemoteComponent<string> WifiCountry { get; }
            public RemoteComponent<IPAddress> WifiDhcpFrom { get; }
            public RemoteComponent<IPAddress> WifiDhcpTo { get; }
            public RemoteComponent<string> WifiSsid { get; }
            public RemoteComponent<WifiFrequency> WifiFrequency { get; }
            public RemoteComponent<string> WifiSecurityPassphrase { get; }
            public RemoteComponent<WifiSecurity> WifiSecurityType { get; }

            public WiFiHotspotInterface(string blockId, IComponentContainer parent) : base(blockId, parent)
            {
                WifiChannel = Add(new RemoteComponent<WifiChannel>(this, new StateDetails<WifiChannel>(default(WifiChannel)), "WifiChannel"));
                WifiCountry = Add(new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "WifiCountry"));
                WifiDhcpFrom = Add(new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), "WifiDhcpFrom"));
                WifiDhcpTo = Add(new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), "WifiDhcpTo"));
                WifiSsid = Add(new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "WifiSsid"));
                WifiFrequency = Add(new RemoteComponent<WifiFrequency>(this, new StateDetails<WifiFrequency>(default(WifiFrequency)), "WifiFrequency"));
                WifiSecurityPassphrase = Add(new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), "WifiSecurityPassphrase"));
                WifiSecurityType = Add(new RemoteComponent<WifiSecurity>(this, new StateDetails<WifiSecurity>(default(WifiSecurity)), "WifiSecurityType"));
            }

            private T Add<T>(T component) where T : DalroVio.Entities.Components.IComponent
            {
                AddComponent(component);
                return component;
            }
        }

        public EthernetInterface Eth0 { get; }

        /// <summary>
        /// Null on models without Wi-Fi.
        /// </summary>
        public WiFiHotspotInterface WiFiHotspot { get; }

        public Networking(string blockId, IComponentContainer parent, bool withWifi) : base(blockId, parent)
        {
            Eth0 = new EthernetInterface("eth0", this);
            AddBlock(Eth0);

            if (withWifi)
            {
                WiFiHotspot = new WiFiHotspotInterface("wlan0", this);
                AddBlock(WiFiHotspot);
            }
        }

        /// <summary>
        /// Routes each port's entry of a network status reply by interface id; a port missing
        /// from the reply keeps its previous state. It always returns true.
        /// </summary>
        public bool GetNetworkStatusOperationHandler(GetNetworkStatusOperation operation)
        {
            foreach (var netInterface in new DanteNetInterface[] { Eth0, WiFiHotspot }.Where(x => x != null))
            {
                var data = operation.Interfaces.FirstOrDefault(x => x.InterfaceId == netInterface.Id);
                if (data != null)
                    netInterface.GetNetworkStatusOperationHandler(operation, data);
            }
            return true;
        }
    }
}
