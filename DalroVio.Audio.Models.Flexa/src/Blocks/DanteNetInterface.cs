/*
 * Models one Dante audio network interface as a block whose remote components mirror the device's
 * addressing mode, IP address, netmask and MAC address. Each component starts at a placeholder
 * (static routing, IPAddress.Any, PhysicalAddress.None) and changes only when a parent passes the
 * matching interface entry of a network status reply to GetNetworkStatusOperationHandler. The
 * nested WithGateway variant adds a restricted gateway component and overrides the virtual
 * handler, so the base fields are updated first and the gateway after. Through INetworkInterface
 * the current values also serve as the interface's static settings.
 */
using DalroVio.Audio.Common; 
using DalroVio.Network; using DalroVio.Network.Abstraction;
using DalroVio.Audio.Common.Flexa.Operations;
using System.Linq;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces.Network;

namespace DalroVio.Audio.Models.Flexa.Blocks
{
    public class DanteNetInterface : BlockBase, DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterface
    {
        /// <summary>
        /// Used for models that can set a gateway; its StaticGateway maps onto CurrentGateway, just
        /// as StaticIp and StaticNetMask map onto the current values in the base class.
        /// </summary>
        public class WithGateway : DanteNetInterface, INetworkInterfaceWithGateway
        {
            public const string GATEWAY_RESTRICT_ID = "aoip_gateway"; 
            public IRemoteComponent<System.Net.IPAddress> CurrentGateway { get; } 

            IRemoteComponent<System.Net.IPAddress> INetworkInterfaceWithGateway.StaticGateway => CurrentGateway;

            public WithGateway(
                string blockId,
                DalroVio.Entities.IComponentContainer parent
            ) : base(blockId, parent)
            {
                // Unlike the base class's plain remote components, the gateway is built as a
                // restricted component with GATEWAY_RESTRICT_ID, and it holds IPAddress.Any until
                // the first status reply.
                CurrentGateway = new RestrictedRemoteComponent<System.Net.IPAddress>(
                    this,
                    GATEWAY_RESTRICT_ID,
                    new StateDetails<System.Net.IPAddress>(System.Net.IPAddress.Any),
                    "gateway");
                this.AddComponent(CurrentGateway);

            }
            
            public override void GetNetworkStatusOperationHandler(GetNetworkStatusOperation operation, GetNetworkStatusOperation.NetInterface interfaceData)
            {
                base.GetNetworkStatusOperationHandler(operation, interfaceData);
                // Falls back from the interface's own gateway to the operation-wide gateway and
                // then to IPAddress.Any, so a reply with neither still stores a non-null address;
                // a null interface gateway with an operation gateway set takes the operation's.
                CurrentGateway.UpdateRemoteState(interfaceData.Gateway ?? operation.Gateway ?? System.Net.IPAddress.Any);
            }
        }

        public IRemoteComponent<DalroVio.Network.Abstraction.NetworkRouting> AddressingMode { get; }

        public IRemoteComponent<System.Net.IPAddress> CurrentIp { get; }

        public IRemoteComponent<System.Net.IPAddress> CurrentNetMask { get; }

        /// <summary>
        /// The block id doubles as the interface name, so the parent configuration's ids "Dante0"
        /// and "Dante1" are what callers see.
        /// </summary>
        public string InterfaceName => Id;

        IRemoteComponent<System.Net.IPAddress> INetworkInterface.StaticIp => CurrentIp;

        IRemoteComponent<System.Net.IPAddress> INetworkInterface.StaticNetMask => CurrentNetMask;

        public RemoteComponent<System.Net.NetworkInformation.PhysicalAddress> MacAddress { get; }

        public DanteNetInterface(
            string blockId,
            DalroVio.Entities.IComponentContainer parent) : base(blockId, parent)
        {
            AddressingMode = new RemoteComponent<NetworkRouting>(
                this,
                new StateDetails<NetworkRouting>(NetworkRouting.STATIC),
                "AddressingMode");
            this.AddComponent(AddressingMode);

            CurrentIp = new RemoteComponent<System.Net.IPAddress>(
                this, 
                new StateDetails<System.Net.IPAddress>(System.Net.IPAddress.Any),
                "Ip");
            this.AddComponent(CurrentIp);

            CurrentNetMask = new RemoteComponent<System.Net.IPAddress>(
                this,
                new StateDetails<System.Net.IPAddress>(System.Net.IPAddress.Any),
                "NetMask");
            this.AddComponent(CurrentNetMask);

            MacAddress = new RemoteComponent<System.Net.NetworkInformation.PhysicalAddress>(
                this,
                new StateDetails<System.Net.NetworkInformation.PhysicalAddress>(System.Net.NetworkInformation.PhysicalAddress.None),
                "MacAddress");
            this.AddComponent(MacAddress);
        }

        /// <summary>
        /// Copies each field of one interface entry into its component with no fallback, unlike the
        /// gateway; virtual so WithGateway can run this first and then add its own update.
        /// </summary>
        public virtual void GetNetworkStatusOperationHandler(GetNetworkStatusOperation operation, GetNetworkStatusOperation.NetInterface interfaceData)
        {
            AddressingMode.UpdateRemoteState(interfaceData.Type);
            CurrentIp.UpdateRemoteState(interfaceData.Ip);
            CurrentNetMask.UpdateRemoteState(interfaceData.NetMask);
            MacAddress.UpdateRemoteState(interfaceData.MacAddress);
        }
    }
}
