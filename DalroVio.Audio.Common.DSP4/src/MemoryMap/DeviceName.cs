namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Hosts the name of the DSP, composed of a maximum of 20 characters and padded with 0's. Used for preset management.
    /// </summary>
    public class DeviceName : MainBaseArea
    {
        /// <summary>
        /// Name field: 20 bytes at 0x3258.
        /// </summary>
        private const int NAME_OFFSET = 0x3258;
        public DeviceName()
        {
            CalculateStart();
            AddressOffset = NAME_OFFSET;
            Size = 20;
        }
    }
}
