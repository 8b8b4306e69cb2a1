/*
 * Bundles the settings for a full network change into one command whose properties are set once in
 * the constructor and only read afterward, and it can be passed wherever an
 * IConfigureIpAddressCommand is expected.
 */
using DalroVio.Audio.Common;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// Every part is optional. A null value means that part is not given.
    /// </summary>
    public class SetFullNetworkConfigCommand : BaseCommand, IConfigureIpAddressCommand
    {
        public NetInterfaceSettings Dante0 { get; }
        public NetInterfaceSettings Dante1 { get; }
        public NetInterfaceSettings Eth { get; }
        public string NTP { get; }
        /// <summary>
        /// Nullable, so an omitted port mode stays distinct from a mode of 0.
        /// </summary>
        public int? PortMode { get; }

        public SetFullNetworkConfigCommand(int? portMode = default, NetInterfaceSettings eth = default, NetInterfaceSettings dante0 = default,
            NetInterfaceSettings dante1 = default, string ntp = default)
            : base()
        {
            PortMode = portMode;
           
            Eth = eth;
            Dante0 = dante0;
            Dante1 = dante1;
            NTP = ntp;
        }
    }
}
