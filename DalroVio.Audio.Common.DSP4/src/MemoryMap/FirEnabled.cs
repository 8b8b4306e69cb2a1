/*
 * Enable entry at offset 0x00 of a channel's output FIR struct with Size 4; the FIR length follows
 * at 0x04.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class FirEnabled : OutputFirStruct
    {
        private const uint FIR_ENABLED_OFFSET = 0x00;

        public FirEnabled(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_ENABLED_OFFSET;
            Size = 0x04;
        }
    }
}
