using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access the Mezzo MAC address (6 bytes at address 116).
    /// </summary>
    public class PBusMezzoCmd_MacAddr : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_MacAddr() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(116);
            this.setSize(6);
        }

        /// <summary>
        /// Constructor (Write)
        /// </summary>
        /// <param name="mac">The 6 address bytes</param>
        public PBusMezzoCmd_MacAddr(byte[] mac) : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(116);
            this.setSize(6);
            this.setPayload(mac);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_MacAddr(ref PBusCmd other) : base(ref other)
        {
        }

        /// <summary>
        /// Get the address as six two-digit hex bytes separated by ':'.
        /// </summary>
        /// <param name="mac">Address read</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetMac(ref string mac)
        {
            if (OpCodes.PBusRead != this.opcode() || 6 != this.payload().Count())
            {
                return false;
            }
            mac = string.Join(":", this.payload().Select(b => b.ToString("x2")));
            return true;
        }
    }
}
