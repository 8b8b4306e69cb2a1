namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Magnitude array at offset 0x410 inside each channel block, one 4-byte value per sample.
    /// </summary>
    public class ModuleImpedenceAddresses : OutputImpedanceArea
    {
        private const uint MODULE_IMPEDANCE_OFFSET = 0x410; //1040

        /// <summary>
        /// No-arg constructor that uses default values
        /// </summary>
        public ModuleImpedenceAddresses()
        {
            CalculateStart();
            AddressOffset = MODULE_IMPEDANCE_OFFSET;
        }

        /// <summary>
        /// Constructor for getting the addresses for any channel, given the number of samples
        /// </summary>
        /// <param name="channel"></param>
        public ModuleImpedenceAddresses(byte channel, uint samples)
        {
            CalculateStart();
            AddressOffset = channel * 4096u + MODULE_IMPEDANCE_OFFSET;
            // Size is a ushort, so more than 16383 samples wraps, e.g. 100 samples gives 400
            // bytes.
            Size = (ushort)(4 * samples);         
        }            
    }
}
