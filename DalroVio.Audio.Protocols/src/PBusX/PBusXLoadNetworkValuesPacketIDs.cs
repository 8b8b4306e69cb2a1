using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.PBusX
{
    /// <summary>
    /// Collection ids of the packet that loads values into the device: both entries are writes, so
    /// a reply made only of write collections is the device's acknowledgement of a set. The values
    /// are the collection ids a PBusX reply can carry ('R', 'W', 'C').
    /// </summary>
    public enum PBusXLoadNetworkValuesPacketIDs : byte
    {
        ThresholdModelName = RCPAdvWriteParametersCollection.WRITE_ID,
        IPAddress = RCPAdvWriteParametersCollection.WRITE_ID,
    }
}
