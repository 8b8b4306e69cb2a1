using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Helpers.WIZnet;
using DalroVio.Network.Helpers.WIZnet.Enums;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// The network bridge of an Adau device reached over IP: the addressing it runs (mode, the static
    /// address, mask and gateway it keeps) and the address it is reached at. The DSP-L devices carry a
    /// WIZnet module, whose settings are read and written through its configuration protocol
    /// (WIZnetManager); for the other bridges the sources give no configuration protocol, so only the
    /// address the device was reached at is known and their addressing cannot be set from here.
    /// </summary>
    public sealed class Lantronix : DynamicComponentContainer
    {
        private AdauBased m_Device;
        private string m_Host;
        private PhysicalAddress m_MacAddress;
        private IPAddress m_ActualIpAddress = IPAddress.Any;
        private IPAddress m_ActualSubnetMask = IPAddress.Any;
        private IPAddress m_ActualGatewayAddress = IPAddress.Any;
        private bool m_IsSubscribed;

        public Lantronix()
            : base(null, null, null)
        {
        }

        public RemoteComponent<AddressingMode> AddressingMode { get; private set; }
        public RemoteComponent<IPAddress> StaticIPAddress { get; private set; }
        public RemoteComponent<IPAddress> StaticSubnetMask { get; private set; }
        public RemoteComponent<IPAddress> StaticGateway { get; private set; }

        public IPAddress ActualIpAddress
        {
            get => m_ActualIpAddress;
            private set => SetAddress(ref m_ActualIpAddress, value, nameof(ActualIpAddress));
        }

        public IPAddress ActualSubnetMask
        {
            get => m_ActualSubnetMask;
            private set => SetAddress(ref m_ActualSubnetMask, value, nameof(ActualSubnetMask));
        }

        public IPAddress ActualGatewayAddress
        {
            get => m_ActualGatewayAddress;
            private set => SetAddress(ref m_ActualGatewayAddress, value, nameof(ActualGatewayAddress));
        }

        /// <summary>
        /// True while the device is linked over the bridge (between Enter and Exit).
        /// </summary>
        public bool IsSubscribed
        {
            get => m_IsSubscribed;
            private set
            {
                if (m_IsSubscribed != value)
                {
                    m_IsSubscribed = value;
                    OnPropertyChanged(nameof(IsSubscribed));
                }
            }
        }

        internal void _Initialize(AdauBased device)
        {
            m_Device = device;
            SetParent(device);

            var model = (IComponentAwareEntityModel)device.Model;
            AddressingMode = new RemoteComponent<AddressingMode>(this, new StateDetails<AddressingMode>(Common.KAESOP.AddressingMode.Auto), nameof(AddressingMode));
            StaticIPAddress = new RemoteComponent<IPAddress>(this, model.GetStateDetails<IStateDetails<IPAddress>>(StaticIPAddressStateDescriptor.Instance), nameof(StaticIPAddress));
            StaticSubnetMask = new RemoteComponent<IPAddress>(this, model.GetStateDetails<IStateDetails<IPAddress>>(StaticSubnetMaskStateDescriptor.Instance), nameof(StaticSubnetMask));
            StaticGateway = new RemoteComponent<IPAddress>(this, model.GetStateDetails<IStateDetails<IPAddress>>(StaticGatewayStateDescriptor.Instance), nameof(StaticGateway));

            AddComponent(AddressingMode);
            AddComponent(StaticIPAddress);
            AddComponent(StaticSubnetMask);
            AddComponent(StaticGateway);
        }

        public void Enter()
        {
            IsSubscribed = true;
        }

        /// <summary>
        /// The link is down: what was read of the bridge is no longer known.
        /// </summary>
        public void Exit()
        {
            IsSubscribed = false;
            AddressingMode.InvalidateRemoteState();
            StaticIPAddress.InvalidateRemoteState();
            StaticSubnetMask.InvalidateRemoteState();
            StaticGateway.InvalidateRemoteState();
        }

        /// <summary>
        /// Reads the bridge's settings again, reaching it at <paramref name="host"/> (the address the link
        /// runs on).
        /// </summary>
        public void Refresh(string host)
        {
            m_Host = host;
            Refresh();
        }

        public void Refresh()
        {
            var address = GetAddress();
            if (address == null)
            {
                return;
            }

            ActualIpAddress = address;
            if (m_Device.IsWIZnetDevice())
            {
                UpdateWiznetInfo();
            }
        }

        /// <summary>
        /// Asks the WIZnet module for its network settings and takes them.
        /// </summary>
        public void UpdateWiznetInfo()
        {
            var address = GetAddress();
            if (address == null || !WIZnetManager.TryDiscoveryDevice(address, out var module))
            {
                return;
            }

            m_MacAddress = module.MacAddress;
            ActualIpAddress = module.IpAddress ?? address;
            ActualSubnetMask = module.SubnetMask ?? IPAddress.Any;
            ActualGatewayAddress = module.Gateway ?? IPAddress.Any;

            var mode = module.IPAddressAllocationMode == IPAddressAllocationModeEnum.Static ? Common.KAESOP.AddressingMode.Static : Common.KAESOP.AddressingMode.Auto;
            AddressingMode.UpdateRemoteState(mode);
            if (mode == Common.KAESOP.AddressingMode.Static)
            {
                StaticIPAddress.UpdateRemoteState(ActualIpAddress);
                StaticSubnetMask.UpdateRemoteState(ActualSubnetMask);
                StaticGateway.UpdateRemoteState(ActualGatewayAddress);
            }
        }

        /// <summary>
        /// Sends the bridge new addressing. Only the WIZnet module of a DSP-L device, once its settings were
        /// read (its MAC address is known), can be set; false otherwise or when the packet cannot be sent.
        /// </summary>
        public bool SetIPConfiguration(NetInterfaceSettings settings)
        {
            if (settings == null || m_MacAddress == null || !m_Device.IsWIZnetDevice())
            {
                return false;
            }

            var mode = settings.AddressingConfiguration == NetworkRouting.Static ? IPAddressAllocationModeEnum.Static : IPAddressAllocationModeEnum.Dhcp;
            return WIZnetManager.TrySetNetworkSettings(new IPEndPoint(ActualIpAddress, WIZnetManager.SEARCH_PORT), m_MacAddress, mode,
                settings.Ip, settings.SubnetMask, settings.Gateway);
        }

        public bool SetAutoAddressingMode() => SetIPConfiguration(new NetInterfaceSettings(NetworkRouting.Dhcp));

        public bool SetStaticAddressingMode(IPAddress address, IPAddress subnetMask, IPAddress gateway)
            => SetIPConfiguration(new NetInterfaceSettings(NetworkRouting.Static, address, subnetMask, gateway));

        /// <summary>
        /// The host the link names (see Refresh(string)), else the device's IP communication address.
        /// </summary>
        private IPAddress GetAddress()
        {
            if (!string.IsNullOrEmpty(m_Host) && IPAddress.TryParse(m_Host, out var host))
            {
                return host;
            }

            return m_Device?.CommunicationAddress?.Address as IPAddress;
        }

        private void SetAddress(ref IPAddress field, IPAddress value, string propertyName)
        {
            if (!Equals(field, value))
            {
                field = value;
                OnPropertyChanged(propertyName);
            }
        }

        protected override string GetContainerName() => "Network bridge";

        protected override string GetContainerDescription() => "The network bridge of the adau-based device";
    }
}
