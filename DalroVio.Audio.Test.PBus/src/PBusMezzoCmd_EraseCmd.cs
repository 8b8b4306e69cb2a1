namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command that starts the Mezzo firmware upgrade by erasing the flash (one byte at
    /// 0x900010).
    /// </summary>
    public class PBusMezzoCmd_EraseCmd : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_EraseCmd() : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x900010);
            this.setSize(1);
            this.setPayload(new byte[] { 1 });
        }
    }
}
