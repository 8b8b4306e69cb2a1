using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access Manufactory Product Name
    /// </summary>
    public class PBusMezzoCmd_ManfID : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_ManfID() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(76);
            this.setSize(20);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manfSerial">Manufactory Product Name</param>
        public PBusMezzoCmd_ManfID(string manfSerial) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Field starts at address 76, 20 bytes long, matching the read constructor.
            this.setAddr(76);
            this.setSize(20);
            // build payload
            byte[] buffer = new byte[20];
            // Null padding fills the unused tail; input over 20 ASCII bytes throws.
            Array.Copy(
                Encoding.ASCII.GetBytes(manfSerial),
                buffer,
                Encoding.ASCII.GetBytes(manfSerial).Count());
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_ManfID(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields for typed decoding.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the manufactory product name from the payload data
        /// </summary>
        /// <param name="manfSerial">Manufactory Product Name read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string manfSerial)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure clears the output to empty and returns false.
                manfSerial = "";
                return false;
            }
            // check the payload size is as expected
            if (20 != this.payload().Count())
            {
                manfSerial = "";
                return false;
            }
            // get the payload and decode
            manfSerial = Encoding.ASCII.GetString(this.payload()).Trim(new Char[] { '\0' });

            // no error - return.
            return true;
        }
    }
}
