using System;
using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to read and write float values
    /// </summary>
    public class PBusMezzoCmd_MeterFloat : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor (Read)
        /// </summary>
        /// <param name="type">Read the selected value</param>
        public PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas type) : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            // The enum value is the register address; 4 bytes are read as one float.
            this.setAddr((uint)type);
            this.setSize(4);
        }

        /// <summary>
        /// Constructor (Write)
        /// </summary>
        /// <param name="type">Write float value in the type</param>
        /// <param name="value">Value to write</param>
        public PBusMezzoCmd_MeterFloat(mezzoTypeOfMeas type, float value) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Same enum-to-address rule as the read; the value goes out as a 4-byte float.
            this.setAddr((uint)type);
            this.setSize(4);
            // build payload
            byte[] buffer = new byte[4];
            // Host byte order from BitConverter; 1.0f is 00 00 80 3F on little-endian machines.
            buffer = BitConverter.GetBytes(value);
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_MeterFloat(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the float value from the payload data
        /// </summary>
        /// <param name="dataToRead">Value of the payload data in float format</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref float dataToRead)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure yields NaN, which no valid reading can be mistaken for with a plain
                // comparison.
                dataToRead = float.NaN;
                return false;
            }
            // check the payload size is as expected
            if (4 != this.payload().Count())
            {
                // A payload of any length but 4 is refused.
                dataToRead = float.NaN;
                return false;
            }
            // get the payload and decode
            dataToRead = BitConverter.ToSingle(this.payload(), 0);

            // no error - return.
            return true;
        }
    }
}
