using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access Model and related spec.
    /// </summary>
    public class PBusMezzoCmd_Model : PBusMezzoCmd
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_Model() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(0);
            this.setSize(20);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model configuration</param>
        public PBusMezzoCmd_Model(string model) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // The write targets the same 20-byte block the default constructor reads, so a
            // read-back after a write compares like for like.
            this.setAddr(0);
            this.setSize(20);
            // build payload
            byte[] buffer = new byte[20];
            // Shorter strings leave the rest of the 20-byte buffer zero-padded; a string longer
            // than 20 ASCII bytes makes Array.Copy throw.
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
        public PBusMezzoCmd_Model(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the fields of a received generic command so the typed GetData can decode
            // them.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the model from the payload data
        /// </summary>
        /// <param name="model">Model read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string model)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // On a wrong opcode or size the out value is cleared to empty and false is
                // returned.
                model = "";
                return false;
            }
            // check the payload size is as expected
            if (20 != this.payload().Count())
            {
                // A payload of any length other than 20 is rejected rather than partly decoded.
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
