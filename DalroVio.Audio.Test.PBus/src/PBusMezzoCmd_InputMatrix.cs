using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to set the gain of for the input matrix 
    /// </summary>
    public class PBusMezzoCmd_InputMatrix : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="gainF">Expected gain</param>
        /// <param name="chIn">Input channel</param>
        /// <param name="chOut">Output channel</param>
        public PBusMezzoCmd_InputMatrix(float gainF, UInt32 chIn, UInt32 chOut) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Each input row spans 16 bytes and each output cell 4 bytes; chIn 1, chOut 2 gives
            // 12312 + 16 + 8 = 12336.
            this.setAddr(12312u + (chIn * 0x10) + chOut * 4);
            this.setSize(4);
            // build payload
            byte[] buffer = new byte[4];
            // The gain is sent as a 4-byte IEEE float in host byte order.
            buffer = BitConverter.GetBytes(gainF);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_InputMatrix(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get gain float value from the payload
        /// </summary>
        /// <param name="gainRead">Gain red from matrix</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref float gainRead)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields a gain of 0 and false.
                gainRead = 0f;
                return false;
            }
            // check the payload size is as expected
            if (4 != this.payload().Count())
            {
                gainRead = 0f;
                return false;
            }
            // get the payload and decode
            gainRead = BitConverter.ToSingle(this.payload(), 0);
            // no error - return.
            return true;
        }
    }
}
