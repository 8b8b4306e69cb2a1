using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access Power Amplifier model name.
    /// </summary>
    public class PBusMezzoCmd_Name : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_Name() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(244);
            this.setSize(80);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Name to write</param>
        public PBusMezzoCmd_Name(string model) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // This field is 80 bytes at address 244, larger than the 20-byte string fields.
            this.setAddr(244);
            this.setSize(80);
            // build payload
            byte[] buffer = new byte[80];
            // Names shorter than 80 bytes are null-padded; longer ones throw from Array.Copy.
            Array.Copy(
                Encoding.ASCII.GetBytes(model),
                buffer,
                Encoding.ASCII.GetBytes(model).Count());
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_Name(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the name from the payload data
        /// </summary>
        /// <param name="model">Name read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string model)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure clears the output and returns false.
                model = "";
                return false;
            }
            // check the payload size is as expected
            if (80 != this.payload().Count())
            {
                model = "";
                return false;
            }
            // get the payload and decode
            model = Encoding.ASCII.GetString(this.payload()).Trim(new Char[] { '\0' });

            // no error - return.
            return true;
        }
    }
}
