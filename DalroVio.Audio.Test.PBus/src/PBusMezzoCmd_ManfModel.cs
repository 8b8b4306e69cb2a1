using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access Manufactory Model Name
    /// </summary>
    public class PBusMezzoCmd_ManfModel : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_ManfModel() : base()
        {
            // all the variables are set to default value by parent constructor
            // now set only the required
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(56);
            this.setSize(20);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manfModel">Manufactory Model Name</param>
        public PBusMezzoCmd_ManfModel(string manfModel) : base()
        {
            // set the parameter
            this.setOpCode(OpCodes.PBusWrite);
            // Field starts at address 56, 20 bytes long, the same block as the read constructor.
            this.setAddr(56);
            this.setSize(20);
            // build payload
            byte[] buffer = new byte[20];
            // Short names are null-padded to 20 bytes; longer than 20 bytes throws from
            // Array.Copy.
            Array.Copy(
                Encoding.ASCII.GetBytes(manfModel),
                buffer,
                Encoding.ASCII.GetBytes(manfModel).Count());
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_ManfModel(ref PBusCmd other)
        {
            this.setOpCode(other.opcode());
            this.setAddr(other.addr());
            this.setSize(other.size());
            // Copies the received fields so the typed decoder can be applied.
            this.setPayload(other.payload());
        }

        /// <summary>
        /// Get the manufactory model name from the payload data
        /// </summary>
        /// <param name="manfModel">Manufactory Model Name read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string manfModel)
        {
            // check OpCode is as expected
            if (OpCodes.PBusRead != this.opcode())
            {
                // Wrong opcode or length yields an empty name and false.
                manfModel = "";
                return false;
            }
            // check the payload size is as expected
            if (20 != this.payload().Count())
            {
                manfModel = "";
                return false;
            }
            // get the payload and decode
            manfModel = Encoding.ASCII.GetString(this.payload()).Trim(new Char[] { '\0' });

            // no error - return.
            return true;
        }
    }
}
