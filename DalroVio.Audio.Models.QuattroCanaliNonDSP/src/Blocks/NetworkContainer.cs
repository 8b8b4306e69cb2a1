using System.Collections.Generic;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.Blocks
{
    /// <summary>
    /// The device's network settings: the addressing mode and the address, subnet mask and
    /// gateway it reports, and the commands that change them.
    /// </summary>
    public class NetworkContainer : ComponentContainer
    {
        private readonly QuattroCanaliNonDSP m_parent;

        public RemoteComponent<NetworkMode> AddressingMode { get; }
        public RemoteComponent<IPAddress> IPAddress { get; }
        public RemoteComponent<IPAddress> SubnetMask { get; }
        public RemoteComponent<IPAddress> NetworkGateway { get; }

        public NetworkContainer(QuattroCanaliNonDSP parent)
        {
            m_parent = parent;

            var model = (IComponentAwareEntityModel)parent.Model;
            AddressingMode = new RemoteComponent<NetworkMode>(this,
                model.GetStateDetails<EnumerableStateDetails<NetworkMode>>(AddressingModeStateDescriptor.Instance),
                nameof(AddressingMode));
            IPAddress = new RemoteComponent<IPAddress>(this,
                model.GetStateDetails<IPAddressStateDetails>(CurrentIPAddressStateDescriptor.Instance), nameof(IPAddress));
            SubnetMask = new RemoteComponent<IPAddress>(this,
                model.GetStateDetails<IPAddressStateDetails>(CurrentSubnetMaskStateDescriptor.Instance), nameof(SubnetMask));
            NetworkGateway = new RemoteComponent<IPAddress>(this,
                model.GetStateDetails<IPAddressStateDetails>(CurrentGatewayStateDescriptor.Instance), nameof(NetworkGateway));
        }

        /// <summary>
        /// Takes the settings of a network settings read.
        /// </summary>
        public bool UpdateNetworkSettings(GetNetworkSettingsOperation operation)
        {
            AddressingMode.UpdateRemoteState(operation.AddressingMode);
            IPAddress.UpdateRemoteState(operation.IpAddress);
            SubnetMask.UpdateRemoteState(operation.SubnetMask);
            NetworkGateway.UpdateRemoteState(operation.Gateway);
            return true;
        }

        public bool SetStaticAddressingMode(IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            return sendNetworkSettings(NetworkMode.Static, address, subnet, gateway);
        }

        /// <summary>
        /// The device always takes all three addresses, so the ones it reports are sent along.
        /// </summary>
        public bool SetAutoAddressingMode()
        {
            return sendNetworkSettings(NetworkMode.Automatic, IPAddress.RemoteState, SubnetMask.RemoteState, NetworkGateway.RemoteState);
        }

        public bool SetIPConfiguration(NetInterfaceSettings netInterfaceSettings)
        {
            NetworkMode mode = netInterfaceSettings.AddressingConfiguration.ToNetworkMode();
            if (mode != NetworkMode.Static)
            {
                return SetAutoAddressingMode();
            }

            return SetStaticAddressingMode(netInterfaceSettings.Ip, netInterfaceSettings.SubnetMask, netInterfaceSettings.Gateway);
        }

        private bool sendNetworkSettings(NetworkMode mode, IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            return m_parent.InvokeCommand(new SetNetworkSettingsCommand(mode, address, subnet, gateway));
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return AddressingMode;
            yield return IPAddress;
            yield return SubnetMask;
            yield return NetworkGateway;
        }

        protected override string GetContainerName()
        {
            return "Network";
        }

        protected override IComponentContainer GetParent()
        {
            return m_parent;
        }
    }
}
