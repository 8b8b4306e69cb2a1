namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command reading the read-only information block (model, serials, firmware, MAC) of the Mezzo.
    /// </summary>
    public class PBusMezzoCmd_Info : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_Info() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(0x0);
            this.setSize(0x7A);
        }
    }
}
