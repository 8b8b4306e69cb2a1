using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to let the amplifier enter in the low consumption mode.
    /// </summary>
    public class PBusMezzoCmd_Standby : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_Standby() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // Reads from 46648 but the write constructor targets 40960, so a read does not return
            // the value just written.
            this.setAddr(46648);
            this.setSize(4);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode">Standby mode</param>
        public PBusMezzoCmd_Standby(UInt32 mode) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Writes to 40960, a different address from the read constructor.
            this.setAddr(40960);
            this.setSize(4);
            // build payload
            byte[] buffer = new byte[4];
            // The 4 bytes come in the host byte order of BitConverter, e.g. 1 becomes 01 00 00 00
            // on little-endian machines.
            buffer = BitConverter.GetBytes(mode);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_Standby(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the standby status from the payload data
        /// </summary>
        /// <param name="standbyStatus">Standby status read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string standbyStatus)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // On failure the output string is left unchanged.
                return false;
            }
            // check the payload size is as expected
            if (4 != this.payload().Count())
            {
                return false;
            }
            // get the payload and decode
            UInt32 rawStandby = BitConverter.ToUInt32(this.m_payload, 0);
            standbyStatus = rawStandby.ToString();

            // no error - return.
            return true;
        }
    }
}
