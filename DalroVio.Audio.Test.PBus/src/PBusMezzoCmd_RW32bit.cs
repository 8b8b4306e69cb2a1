using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to let the FW read or write 32 bit field
    /// </summary>
    public class PBusMezzoCmd_RW32bit : PBusCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Field to read</param>
        public PBusMezzoCmd_RW32bit(mezzoTypeOfUInt32 type) : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // The enum value is the register address; 4 bytes are read.
            this.setAddr((uint)type);
            this.setSize(4);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_RW32bit(ref PBusCmd other) 
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());

        }

        /// <summary>
        /// Constructor 32bit write
        /// </summary>
        /// <param name="type">Field to write</param>
        /// <param name="dataWR">Value to write</param>
        public PBusMezzoCmd_RW32bit(mezzoTypeOfUInt32 type, UInt32 dataWR)
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Same enum-to-address rule as the read constructor.
            this.setAddr((uint)type);
            this.setSize(4);
            // build payload
            byte[] buffer = new byte[4];
            // Host byte order; 0x12345678 goes out as 78 56 34 12 on little-endian machines.
            buffer = BitConverter.GetBytes(dataWR);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Get  the 32 bit data from the payload data
        /// </summary>
        /// <param name="dataToRead">Value of the 32 bit data</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref UInt32 dataToRead)
        {

            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields UInt32.MaxValue, which a real reading can also hold, so check the
                // return value.
                dataToRead = UInt32.MaxValue;
                return false;
            }
            // check the payload size is as expected
            if (4 != this.payload().Count())
            {
                dataToRead = UInt32.MaxValue;
                return false;
            }
            // get the payload and decode
            dataToRead = BitConverter.ToUInt32(this.payload(), 0); 

            // no error - return.
            return true;
        }
    }
}
