using DalroVio.Audio.Common;
using static DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoArea.InfoArea.ReadWriteClientAreaArea.ClientSpareArea.LockingArea;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Retrieves locking area.
    /// </summary>
    public class ReadLockingAreaRequest : BaseOutgoingMessage
    {
        /// <param name="tag">Unique identifier of the request.</param>
        /// <param name="lockingArea">Area to be locked/unlock/read,</param>
        public ReadLockingAreaRequest(int? tag, BaseLockingArea lockingArea) : base(tag, new RCPAdvReadParametersCollection(lockingArea))
        {
        }
    }
}
