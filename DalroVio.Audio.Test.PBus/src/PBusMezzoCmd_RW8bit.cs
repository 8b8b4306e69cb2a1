using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to let the FW read or write 8 bit field
    /// </summary>
    public class PBusMezzoCmd_RW8bit : PBusCmd
    {

        /// <summary>
        /// Constructor READ
        /// </summary>
        /// <param name="type">Field to read</param>
        public PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8 type) : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // The enum value is the register address; one byte is read.
            this.setAddr((uint)type);
            this.setSize(1);
        }

        /// <summary>
        /// Constructor WRITE 8bit data
        /// </summary>
        /// <param name="type">Field to write</param>
        /// <param name="dataWR">Value to write</param>
        public PBusMezzoCmd_RW8bit(mezzoTypeOfUInt8 type, byte dataWR)
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Same enum-to-address rule as the read constructor.
            this.setAddr((uint)type);
            this.setSize(1);
            // build payload
            byte[] buffer = new byte[1];
            buffer[0]=dataWR;
            this.setPayload(buffer);
        }

        /// <summary>
        /// Get  the 8 bit data from the payload data
        /// </summary>
        /// <param name="dataToRead">Value of the 8 bit data</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref byte dataToRead)
        {

            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields 0xFF, which a real reading can also hold, so check the return
                // value.
                dataToRead = 0xFF;
                return false;
            }
            // check the payload size is as expected
            if (1 != this.payload().Count())
            {
                // A payload of any length but 1 is refused.
                dataToRead = 0xFF;
                return false;
            }
            // get the payload and decode
            dataToRead = this.payload()[0];

            // no error - return.
            return true;
        }
    }
}
