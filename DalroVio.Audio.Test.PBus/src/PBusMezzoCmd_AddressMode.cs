using System.Linq;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command to access the address-mode byte of the Mezzo network settings (address
    /// 0x1000).
    /// </summary>
    public class PBusMezzoCmd_AddressMode : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_AddressMode() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(0x1000);
            this.setSize(1);
        }

        /// <summary>
        /// Constructor (Write)
        /// </summary>
        /// <param name="mode">One byte holding the mode</param>
        public PBusMezzoCmd_AddressMode(byte[] mode) : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x1000);
            this.setSize(1);
            this.setPayload(mode);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other">Object to copy</param>
        public PBusMezzoCmd_AddressMode(ref PBusCmd other) : base(ref other)
        {
        }

        /// <summary>
        /// Get the mode byte into the settings, as text.
        /// </summary>
        /// <param name="settings">Settings to fill</param>
        /// <returns>True if all goes ok, False otherwise</returns>
        public bool GetData(ref MezzoNetSettings settings)
        {
            if (OpCodes.PBusRead != this.opcode() || 1 != this.payload().Count())
            {
                return false;
            }
            settings.AddressMode = this.payload()[0].ToString();
            return true;
        }
    }
}
