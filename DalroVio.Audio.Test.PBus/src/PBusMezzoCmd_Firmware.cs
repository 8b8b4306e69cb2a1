using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command writing one chunk of the new Mezzo firmware into the firmware area
    /// (0x700000 + offset), padded with zeros to a multiple of 16 bytes.
    /// </summary>
    public class PBusMezzoCmd_Firmware : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="offset">Offset of the chunk in the firmware</param>
        /// <param name="fwToWrite">Firmware chunk to write</param>
        public PBusMezzoCmd_Firmware(UInt32 offset, byte[] fwToWrite) : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x700000 + offset);
            UInt32 size = (UInt32)((fwToWrite.Count() + 15) / 16 * 16);
            this.setSize(size);
            byte[] payload = new byte[size];
            Array.Copy(fwToWrite, payload, fwToWrite.Count());
            this.setPayload(payload);
        }
    }
}
