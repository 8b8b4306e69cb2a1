namespace DalroVio.Audio.Common.Flexa.Configs
{
    /// <summary>
    /// Places the hub channels of an output path on the hub's slots (plug-in cards): channels are
    /// numbered from 1, PortsPerSlot to a slot, slots and ports numbered from 1.
    /// </summary>
    public class HubChannelMapper
    {
        public int PortsPerSlot { get; }

        public HubChannelMapper(int portsPerSlot)
        {
            PortsPerSlot = portsPerSlot;
        }

        public int GetSlotForHubChannel(int hubChannel)
        {
            return (hubChannel - 1) / PortsPerSlot + 1;
        }

        public int GetPortForHubChannel(int hubChannel)
        {
            return (hubChannel - 1) % PortsPerSlot + 1;
        }
    }
}
