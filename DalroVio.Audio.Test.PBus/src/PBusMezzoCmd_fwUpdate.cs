using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command that makes the Mezzo flash the firmware written before: the CRC16 of the
    /// firmware (2 bytes) then its size (4 bytes), at 0x900000.
    /// </summary>
    public class PBusMezzoCmd_fwUpdate : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fwToWrite">Firmware to write</param>
        /// <param name="size">Size of the firmware</param>
        public PBusMezzoCmd_fwUpdate(byte[] fwToWrite, UInt32 size) : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x900000);
            byte[] payload = BitConverter.GetBytes(CRC16.calc(0, fwToWrite, size))
                .Concat(BitConverter.GetBytes(size)).ToArray();
            this.setPayload(payload);
            this.setSize((UInt32)payload.Count());
        }
    }
}
