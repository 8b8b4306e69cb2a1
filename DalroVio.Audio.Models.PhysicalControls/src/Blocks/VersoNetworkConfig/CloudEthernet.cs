using System.Collections.Generic;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig
{
    /// <summary>
    /// The interface a Verso reaches the cloud through: besides the plain interface settings, its two DNS servers,
    /// its NTP servers (separated by spaces) and whether the cloud is connected.
    /// </summary>
    public class CloudEthernet : Ethernet
    {
        public RemoteComponent<IPAddress> PrimaryDns { get; }

        public RemoteComponent<IPAddress> SecondaryDns { get; }

        public RemoteComponent<string> NTP { get; }

        public RemoteComponent<bool> CloudConnected { get; }

        public CloudEthernet(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            PrimaryDns = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), nameof(PrimaryDns));
            SecondaryDns = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), nameof(SecondaryDns));
            NTP = new RemoteComponent<string>(this, new StateDetails<string>(string.Empty), nameof(NTP));
            CloudConnected = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(CloudConnected));
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            foreach (var component in base.GetComponents())
                yield return component;

            yield return PrimaryDns;
            yield return SecondaryDns;
            yield return NTP;
            yield return CloudConnected;
        }

        /// <summary>
        /// Takes the interface settings; the first DNS server is the primary, the second the secondary.
        /// </summary>
        public override void UpdateSettings(NetInterfaceSettings settings)
        {
            base.UpdateSettings(settings);
            var dns = settings.DnsServers;
            PrimaryDns.UpdateRemoteState(dns.Count > 0 ? dns[0] : null);
            SecondaryDns.UpdateRemoteState(dns.Count > 1 ? dns[1] : null);
        }
    }
}
