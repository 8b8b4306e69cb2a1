namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Shelving slope field: at byte 16 of each 12-byte shelving record, so slove 0 is byte 16 and
    /// slove 2 is 16 + 2*12 = 40.
    /// </summary>
    public class SloveShelving : InputEqualizerStruct
    {
        private const int SLOVE_OFFSET = 16;
        public SloveShelving(uint sloveId, uint eqId)
            : base(eqId)
        {
            // The record stride is 12 bytes. The field's place is folded into the start, so the
            // offset stays 0.
            uint metricId = SLOVE_OFFSET + sloveId * 12;
            CalculateStart(metricId);
            AddressOffset = 0x0;
            Size = 4;
        }
    }
}
