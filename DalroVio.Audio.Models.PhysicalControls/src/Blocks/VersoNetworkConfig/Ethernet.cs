using System.Collections.Generic;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Network.Abstraction;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig
{
    /// <summary>
    /// One network interface of a Verso as the device reports it: addressing mode, address, mask, gateway and whether
    /// a cable is connected.
    /// </summary>
    public class Ethernet : BlockBase
    {
        public RemoteComponent<NetworkRouting> CurrentMode { get; }

        public RemoteComponent<IPAddress> CurrentIp { get; }

        public RemoteComponent<IPAddress> CurrentSubnet { get; }

        public RemoteComponent<IPAddress> CurrentGateway { get; }

        public RemoteComponent<bool> CableConnected { get; }

        public Ethernet(string blockId, IComponentContainer parent)
            : base(blockId, parent)
        {
            CurrentMode = new RemoteComponent<NetworkRouting>(this, new StateDetails<NetworkRouting>(NetworkRouting.Undefined), nameof(CurrentMode));
            CurrentIp = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), nameof(CurrentIp));
            CurrentSubnet = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), nameof(CurrentSubnet));
            CurrentGateway = new RemoteComponent<IPAddress>(this, new StateDetails<IPAddress>(IPAddress.Any), nameof(CurrentGateway));
            CableConnected = new RemoteComponent<bool>(this, new StateDetails<bool>(false), nameof(CableConnected));
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return CurrentMode;
            yield return CurrentIp;
            yield return CurrentSubnet;
            yield return CurrentGateway;
            yield return CableConnected;
        }

        /// <summary>
        /// Takes the settings the device reports for this interface.
        /// </summary>
        public virtual void UpdateSettings(NetInterfaceSettings settings)
        {
            CurrentMode.UpdateRemoteState(settings.AddressingConfiguration);
            CurrentIp.UpdateRemoteState(settings.Ip);
            CurrentSubnet.UpdateRemoteState(settings.SubnetMask);
            CurrentGateway.UpdateRemoteState(settings.Gateway);
        }
    }
}
