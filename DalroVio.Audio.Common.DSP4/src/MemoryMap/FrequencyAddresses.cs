namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Frequency array at offset 0x810 inside each channel block, the same offset as the phase
    /// array.
    /// </summary>
    public class FrequencyAddresses : OutputImpedanceArea
    {
        private const uint FREQUENCY_OFFSET = 0x810;

        /// <summary>
        /// No-arg constructor that uses default values
        /// </summary>
        public FrequencyAddresses()
        {
            CalculateStart();

            AddressOffset = FREQUENCY_OFFSET;          
        }

        /// <summary>
        /// Constructor for getting the addresses for any channel, given the number of samples
        /// </summary>
        /// <param name="channel"></param>
        public FrequencyAddresses(byte channel, uint samples)
        {
            CalculateStart();

            AddressOffset = channel * 4096u + FREQUENCY_OFFSET;
            // Byte count is 4 per sample, truncated to ushort.
            Size = (ushort)(4 * samples);
        }         
    }
}
