using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Network.Abstraction;
using System;
using System.Collections.Generic;
using System.Net;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The board's network interface: the addressing mode, the static address, mask and gateway
    /// the board keeps for manual settings, and its MAC address; the setters send the whole
    /// network parameters block.
    /// </summary>
    public class NetworkBoard : FeatureableComponentContainer
    {
        public NetworkBoard(DSP4 parent)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            Parent = parent;
            InitializeComponents();
        }

        public DSP4 Parent { get; private set; }

        public RemoteComponent<NetworkModeEnum> AddressingMode { get; private set; }

        public RemoteComponent<IPAddress> StaticIPAddress { get; private set; }

        public RemoteComponent<IPAddress> StaticSubnetMask { get; private set; }

        public RemoteComponent<IPAddress> StaticGateway { get; private set; }

        public RemoteComponent<string> MacAddress { get; private set; }

        private void InitializeComponents()
        {
            var model = Parent.Model as IComponentAwareEntityModel;
            if (model == null)
                throw new InvalidOperationException("The model does not support components");

            AddressingMode = new RemoteComponent<NetworkModeEnum>(this, model.GetStateDetails<EnumerableStateDetails<NetworkModeEnum>>(AddressingModeStateDescriptor.Instance), nameof(AddressingMode));
            StaticIPAddress = new RemoteComponent<IPAddress>(this, model.GetStateDetails<StateDetails<IPAddress>>(NetworkStaticIPAddressStateDescriptor.Instance), nameof(StaticIPAddress));
            StaticSubnetMask = new RemoteComponent<IPAddress>(this, model.GetStateDetails<StateDetails<IPAddress>>(NetworkStaticSubnetMaskStateDescriptor.Instance), nameof(StaticSubnetMask));
            StaticGateway = new RemoteComponent<IPAddress>(this, model.GetStateDetails<StateDetails<IPAddress>>(NetworkStaticGatewayStateDescriptor.Instance), nameof(StaticGateway));
            MacAddress = new RemoteComponent<string>(this, model.GetStateDetails<StateDetails<string>>(NetworkMacAddressStateDescriptor.Instance), nameof(MacAddress));
        }

        /// <summary>
        /// Takes the network parameters block the board reports.
        /// </summary>
        public bool UpdateNetworkParametersOperationHandler(Operation operation)
        {
            var parameters = (UpdateNetworkParametersData)operation;

            AddressingMode.UpdateRemoteState(parameters.Mode);
            StaticIPAddress.UpdateRemoteState(IPAddress.Parse(parameters.IpAddress));
            StaticSubnetMask.UpdateRemoteState(IPAddress.Parse(parameters.NetMask));
            StaticGateway.UpdateRemoteState(IPAddress.Parse(parameters.Gateway));
            return true;
        }

        public bool UpdateMacAddressOperationHandler(Operation operation)
        {
            MacAddress.UpdateRemoteState(((UpdateMacAddress)operation).MacAddress);
            return true;
        }

        public bool SetStaticAddressingMode(IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            return sendNetworkParameters(NetworkModeEnum.ManualSettings, address, subnet, gateway);
        }

        /// <summary>
        /// The block always carries the three addresses, so the static ones the board keeps are
        /// sent along unchanged.
        /// </summary>
        public bool SetAutoAddressingMode()
        {
            return sendNetworkParameters(NetworkModeEnum.DhcpOrAutoIp, StaticIPAddress.RemoteState, StaticSubnetMask.RemoteState, StaticGateway.RemoteState);
        }

        public bool SetIPConfiguration(NetInterfaceSettings netInterfaceSettings)
        {
            if (netInterfaceSettings.AddressingConfiguration.ToNetworkModeEnum() != NetworkModeEnum.ManualSettings)
            {
                return SetAutoAddressingMode();
            }

            return SetStaticAddressingMode(netInterfaceSettings.Ip, netInterfaceSettings.SubnetMask, netInterfaceSettings.Gateway);
        }

        private bool sendNetworkParameters(NetworkModeEnum mode, IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            return Parent.InvokeCommand(new SetNetworkParameters(address.ToString(), subnet.ToString(), gateway.ToString(), mode));
        }

        public void _OnLinkDown()
        {
            AddressingMode.InvalidateRemoteState();
            StaticIPAddress.InvalidateRemoteState();
            StaticSubnetMask.InvalidateRemoteState();
            StaticGateway.InvalidateRemoteState();
            MacAddress.InvalidateRemoteState();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return AddressingMode;
            yield return StaticIPAddress;
            yield return StaticSubnetMask;
            yield return StaticGateway;
            yield return MacAddress;
        }

        protected override string GetContainerDescription()
        {
            return "Network Board";
        }

        protected override string GetContainerName()
        {
            return "Network";
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }
    }
}
