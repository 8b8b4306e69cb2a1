using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to read the Mezzo firmware information string (20 bytes at address 96).
    /// </summary>
    public class PBusMezzoCmd_fwInfo : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_fwInfo() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(96);
            this.setSize(20);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_fwInfo(ref PBusCmd other) : base(ref other)
        {
        }

        /// <summary>
        /// Get the FW string
        /// </summary>
        /// <param name="FWinfo">The FW string read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetFWInfo(ref string FWinfo)
        {
            if (OpCodes.PBusRead != this.opcode() || 20 != this.payload().Count())
            {
                FWinfo = "";
                return false;
            }
            FWinfo = Encoding.ASCII.GetString(this.payload()).Trim('\0');
            return true;
        }
    }
}
