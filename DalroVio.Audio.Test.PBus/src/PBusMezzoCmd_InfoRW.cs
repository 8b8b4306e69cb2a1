namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// PBus command reading the client read-write information block of the Mezzo.
    /// </summary>
    public class PBusMezzoCmd_InfoRW : PBusMezzoCmd
    {
        /// <summary>
        /// Constructor (Read)
        /// </summary>
        public PBusMezzoCmd_InfoRW() : base()
        {
            this.setOpCode(OpCodes.PBusRead);
            this.setAddr(0xF4);
            this.setSize(0x41C);
        }
    }
}
