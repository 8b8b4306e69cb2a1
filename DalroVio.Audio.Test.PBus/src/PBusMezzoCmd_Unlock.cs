using System;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command that unlocks writing of the Mezzo information area (4 bytes at 0x900100).
    /// </summary>
    public class PBusMezzoCmd_Unlock : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_Unlock() : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x900100);
            this.setSize(4);
            this.setPayload(BitConverter.GetBytes((UInt32)1));
        }
    }
}
