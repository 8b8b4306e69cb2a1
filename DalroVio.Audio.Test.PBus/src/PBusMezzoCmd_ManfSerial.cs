using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access Manufacturing Serial ID and all the relative info
    /// </summary>
    public class PBusMezzoCmd_ManfSerial : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_ManfSerial() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(36);
            this.setSize(20);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manfID">Manufactory ID</param>
        public PBusMezzoCmd_ManfSerial(string manfID) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Field starts at address 36, 20 bytes long, written the same way it is read.
            this.setAddr(36);
            this.setSize(20);
            // build payload
            byte[] buffer = new byte[20];
            // The buffer is zero-filled first, so a short ID is padded with nulls; more than 20
            // bytes throws.
            Array.Copy(
                Encoding.ASCII.GetBytes(manfID),
                buffer,
                Encoding.ASCII.GetBytes(manfID).Count());
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_ManfSerial(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Takes over the received fields so GetData can decode the reply as this command type.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the manufactory ID from the payload data
        /// </summary>
        /// <param name="manfID">Manufactory ID read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string manfID)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Failure leaves an empty string so callers never see a stale value.
                manfID = "";
                return false;
            }
            // check the payload size is as expected
            if (20 != this.payload().Count())
            {
                manfID = "";
                return false;
            }
            // get the payload and decode
            manfID = Encoding.ASCII.GetString(this.payload()).Trim(new Char[] { '\0' });

            // no error - return.
            return true;
        }
    }
}
