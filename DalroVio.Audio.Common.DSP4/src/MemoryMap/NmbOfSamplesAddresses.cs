namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Sample count location in the output impedance area. Each channel owns a 4096-byte block,
    /// e.g. channel 2 starts at offset 8192.
    /// </summary>
    public class NmbOfSamplesAddresses : OutputImpedanceArea
    {
        private const uint NMB_OF_SAMPLES_OFFSET = 0x00;

        /// <summary>
        /// No-arg constructor that uses default values
        /// </summary>
        public NmbOfSamplesAddresses()
        {      
            CalculateStart();
            AddressOffset = NMB_OF_SAMPLES_OFFSET;
            
            Size = 4 * 1;
        }

        /// <summary>
        /// Constructor for getting the addresses for any channel
        /// </summary>
        /// <param name="channel"></param>
        public NmbOfSamplesAddresses(byte channel)
        {
            CalculateStart();
            AddressOffset = channel * 4096u;

            // The per-channel form reads 16 bytes (four 4-byte words), while the default form
            // reads one word.
            Size = 4 * 4;
        }          
    }
}
