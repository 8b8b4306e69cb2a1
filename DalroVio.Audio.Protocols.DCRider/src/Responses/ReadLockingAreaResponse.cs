/*
 * Holds a received locking-area reply. The same type serves every locking area, because the
 * protocol handler registers one parser for all of them, and construction is left to the PBusX
 * base.
 */
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Network;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.ClientAreaArea;
using static DalroVio.Audio.Common.Flexa.DCRider.MemoryMap.DCRiderArea.ClientAreaArea.ClientSpareArea;

namespace DalroVio.Audio.Protocols.DCRider.Responses
{
    public class ReadLockingAreaResponse : PBusXIncomingMessage
    {
        public ReadLockingAreaResponse(byte[] buffer, int offset, int count) : base(buffer, offset, count) { }
    }
}
