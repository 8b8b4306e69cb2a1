namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command that makes the Mezzo load its default parameters (byte at 0x100002).
    /// </summary>
    public class PBusMezzoCmd_ResetDefault : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PBusMezzoCmd_ResetDefault() : base()
        {
            this.setOpCode(OpCodes.PBusWrite);
            this.setAddr(0x100002);
            this.setSize(1);
            this.setPayload(new byte[] { 1 });
        }
    }
}
