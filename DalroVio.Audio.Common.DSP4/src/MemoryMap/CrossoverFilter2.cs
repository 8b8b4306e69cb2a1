/*
 * Crossover filter block at offset 0x200 of the output channel struct with Size 12;
 * CrossoverFilter1 sits at 0x220.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class CrossoverFilter2 : OutputChannelStruct
    {
        private const int CROSSOVER_STRUCT_OFFSET = 0x0200;

        public CrossoverFilter2(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = CROSSOVER_STRUCT_OFFSET;
            Size = 12;
        }
    }
}
