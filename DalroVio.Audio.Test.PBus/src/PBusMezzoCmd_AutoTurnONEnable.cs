using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access the automatic turn on enable.
    /// </summary>
    public class PBusMezzoCmd_AutoTurnONEnable : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_AutoTurnONEnable() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // Read and write both use address 40964, so the written value can be read back.
            this.setAddr(40964);
            this.setSize(4);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mode">Auto turn on enable value</param>
        public PBusMezzoCmd_AutoTurnONEnable(UInt32 mode) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(40964);
            this.setSize(4);
            // build payload
            byte[] buffer = new byte[4];
            // Host byte order from BitConverter; 1 becomes 01 00 00 00 on little-endian machines.
            buffer = BitConverter.GetBytes(mode);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_AutoTurnONEnable(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the auto turn on enable status from the payload data
        /// </summary>
        /// <param name="autoTurnONEnableStatus">Auto turn on enable status read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string autoTurnONEnableStatus)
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
            UInt32 rawAutoTurnONEnableStatus = BitConverter.ToUInt32(this.m_payload, 0);
            autoTurnONEnableStatus = rawAutoTurnONEnableStatus.ToString();

            // no error - return.
            return true;
        }
    }
}
