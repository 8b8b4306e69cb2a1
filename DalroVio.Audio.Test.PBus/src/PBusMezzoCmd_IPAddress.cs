using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to read the IPv4 address the Mezzo is using (network information block at
    /// 0x1300).
    /// </summary>
    public class PBusMezzoCmd_IPAddress : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_IPAddress() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(0x1300);
            this.setSize(4);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_IPAddress(ref PBusCmd other) : base(ref other)
        {
        }

        /// <summary>
        /// Get the address as dotted text, first payload byte first.
        /// </summary>
        /// <param name="ipAddress">Address read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref string ipAddress)
        {
            if (OpCodes.PBusRead != this.opcode() || 4 != this.payload().Count())
            {
                ipAddress = "";
                return false;
            }
            ipAddress = string.Join(".", this.payload().Select(b => b.ToString()));
            return true;
        }
    }
}
