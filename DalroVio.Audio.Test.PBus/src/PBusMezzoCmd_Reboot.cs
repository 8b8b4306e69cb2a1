namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command that reboots the Mezzo (system reboot byte at 0x100001).
    /// </summary>
    public class PBusMezzoCmd_Reboot : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_Reboot() : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x100001);
            this.setSize(1);
            this.setPayload(new byte[] { 1 });
        }
    }
}
