/*
 * Ethernet editor for the plain interface: it adds only the command that applies the edited
 * settings, sending address, mask and gateway in Manual mode and null otherwise, with no DNS and
 * no NTP.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Verso.Commands;
using DalroVio.Audio.Models.PhysicalControls.Blocks.VersoNetworkConfig;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls.UI.ViewModels;

public class VersoEthernetViewModel : BaseVersoEthernetViewModel<Ethernet>
{
    protected override Command GetApplyCommand()
    {
        var mode = NetworkMode;
        var ip = mode == Network.Abstraction.NetworkRouting.Manual ? IpAddress : null;
        var subnet = mode == Network.Abstraction.NetworkRouting.Manual ? SubnetMask : null;
        var gateway = mode == Network.Abstraction.NetworkRouting.Manual ? Gateway : null;
        var settings = new NetInterfaceSettings(mode, ip, subnet, gateway, null);
        // The settings fill the command's first argument, and the other two are null.
        return new SetNetworkingConfigurationCommand(settings, null, null);
    }
}
