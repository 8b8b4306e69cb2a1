using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access the Mezzo serial number (16 bytes of text at address 20, right after
    /// the model).
    /// </summary>
    public class PBusMezzoCmd_Serial : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_Serial() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(20);
            this.setSize(16);
        }

        /// <summary>
        /// Constructor (Write); the serial is null-padded to 16 bytes.
        /// </summary>
        /// <param name="serial">Serial to write</param>
        public PBusMezzoCmd_Serial(string serial) : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(20);
            this.setSize(16);
            byte[] buffer = new byte[16];
            byte[] text = Encoding.ASCII.GetBytes(serial);
            Array.Copy(text, buffer, text.Count());
            this.setPayload(buffer);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_Serial(ref PBusCmd other) : base(ref other)
        {
        }

        /// <summary>
        /// Get the serial from the payload data
        /// </summary>
        /// <param name="serial">Serial read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string serial)
        {
            if (OpCodes.PBusRead != this.opcode() || 16 != this.payload().Count())
            {
                serial = "";
                return false;
            }
            serial = Encoding.ASCII.GetString(this.payload()).Trim(new Char[] { '\0' });
            return true;
        }
    }
}
