using DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.PBusX
{
    /// <summary>
    /// Collection ids of the multi-read packet: value reads and CRC reads. A reply made only of
    /// one of them is a multi-read or a multi CRC reply.
    /// </summary>
    public enum PBusXMultiReadEntryPointPacketIDs : byte
    {
        ThresholdModelName = RCPAdvReadParametersCollection.READ_ID,
        CalculateCrcBlock = RCPAdvReadCRCParametersCollection.CRC_ID,
    }
}
