/*
 * Builds the apply command for a plain Ethernet interface from the base view model's edited
 * values. Only static mode sends the address, mask and gateway. The settings fill the command's
 * first argument, with no DNS servers, no second settings and no NTP value.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Entities;
using DalroVio.Network.Abstraction;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    public class VersoEthernetViewModel : BaseVersoEthernetViewModel<Ethernet>
    {
        protected override Command GetApplyCommand()
        {
            var mode = NetworkMode;
            var ip = mode == NetworkRouting.Static ? IpAddress : null;
            var subnet = mode == NetworkRouting.Static ? SubnetMask : null;
            var gateway = mode == NetworkRouting.Static ? Gateway : null;

            return new SetNetworkingConfigurationCommand(new NetInterfaceSettings(mode, ip, subnet, gateway, null), null, null);
        }
    }
}
