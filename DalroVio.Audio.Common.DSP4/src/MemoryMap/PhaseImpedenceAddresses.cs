namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Phase array at offset 0x810 inside each channel block, 4 bytes per sample.
    /// </summary>
    public class PhaseImpedenceAddresses : OutputImpedanceArea
    {
        private const uint PHASE_IMPEDANCE_OFFSET = 0x810;

        /// <summary>
        /// No-arg constructor that uses default values
        /// </summary>
        public PhaseImpedenceAddresses()
        {
            CalculateStart();

            AddressOffset = PHASE_IMPEDANCE_OFFSET;
        }

        /// <summary>
        /// Constructor for getting the addresses for any channel, given the number of samples
        /// </summary>
        /// <param name="channel"></param>
        public PhaseImpedenceAddresses(byte channel, uint samples)
        {
            CalculateStart();

            // Channel 1 gives 4096 + 0x810 = 0x1810.
            AddressOffset = channel * 4096u + PHASE_IMPEDANCE_OFFSET;
            Size = (ushort)(4 * samples);         
        }           
    }
}
