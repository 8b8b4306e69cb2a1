using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Common.Verso.Operations;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig
{
    /// <summary>
    /// The network interfaces of a Verso: Eth0 (the plain interface, "eth0") and Eth1 (the cloud interface,
    /// "enp1s0"), kept up to date from the networking configuration, the network info and the slow meters it sends.
    /// </summary>
    public class VersoNetworkConfig : BlockBase
    {
        /// <summary>
        /// The device's name of the cloud interface (Eth1).
        /// </summary>
        public const string CLOUD_INTERFACE_ID = "enp1s0";

        public Ethernet Eth0 { get; }

        public CloudEthernet Eth1 { get; }

        public VersoNetworkConfig(IComponentContainer parent)
            : base("network", parent)
        {
            Eth0 = new Ethernet("eth0", this);
            Eth1 = new CloudEthernet("eth1", this);
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            yield return Eth0;
            yield return Eth1;
        }

        /// <summary>
        /// Asks the Verso for its networking configuration again; the answer comes back through
        /// <see cref="HandleGetNetworkingConfigurationOperation"/> (the entity discards it while it cannot send).
        /// </summary>
        public void RefreshNetworkSettings()
        {
            (RootEntity as RemoteableEntity)?.InvokeCommand(new GetNetworkingConfigurationCommand());
        }

        /// <summary>
        /// Takes the reported interfaces and NTP servers; false when the operation reports none of them.
        /// </summary>
        public bool HandleGetNetworkingConfigurationOperation(GetNetworkingConfigurationOperation operation)
        {
            if (operation.Eth0 != null)
                Eth0.UpdateSettings(operation.Eth0);
            if (operation.Enp1S0 != null)
                Eth1.UpdateSettings(operation.Enp1S0);
            if (operation.NTP != null)
                Eth1.NTP.UpdateRemoteState(operation.NTP);

            return operation.Eth0 != null || operation.Enp1S0 != null || operation.NTP != null;
        }

        /// <summary>
        /// Takes the link states of the slow meters; Eth1 also reports whether the cloud is connected.
        /// </summary>
        public bool HandleNetworkSlowMeter(SlowMeterOperation.NetworkMeters network)
        {
            Eth0.CableConnected.UpdateRemoteState(network.Eth0.CableConnected);
            Eth1.CableConnected.UpdateRemoteState(network.Eth1.CableConnected);
            Eth1.CloudConnected.UpdateRemoteState(network.Eth1.CloudConnected);
            return true;
        }

        /// <summary>
        /// Takes the settings of the interface the operation names: the cloud interface, else Eth0.
        /// </summary>
        public bool HandleUpdateNetworkInfo(UpdateNetworkInfo operation)
        {
            Ethernet target = string.Equals(operation.InterfaceId, CLOUD_INTERFACE_ID, StringComparison.OrdinalIgnoreCase) ? Eth1 : Eth0;
            target.CurrentMode.UpdateRemoteState(operation.AddressingConfiguration);
            target.CurrentIp.UpdateRemoteState(operation.IPAddress);
            target.CurrentSubnet.UpdateRemoteState(operation.SubnetMask);
            target.CurrentGateway.UpdateRemoteState(operation.Gateway);
            return true;
        }
    }
}
