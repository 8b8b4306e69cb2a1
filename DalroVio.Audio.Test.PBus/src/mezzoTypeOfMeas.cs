namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// 4-byte float registers of the Mezzo diagnostic area; the value is the register address, one
    /// float per channel: pilot-tone generator (frequency, amplitude), pilot-tone detector
    /// (frequency, low and high threshold) and load monitor Z1 (frequency, low and high threshold).
    /// </summary>
    public enum mezzoTypeOfMeas : uint
    {
        CH1_PilotToneGenFreq = 30868, CH2_PilotToneGenFreq = 30872, CH3_PilotToneGenFreq = 30876, CH4_PilotToneGenFreq = 30880,
        CH1_PilotToneGenAmpl = 30884, CH2_PilotToneGenAmpl = 30888, CH3_PilotToneGenAmpl = 30892, CH4_PilotToneGenAmpl = 30896,
        CH1_PilotToneFreq = 30904, CH2_PilotToneFreq = 30908, CH3_PilotToneFreq = 30912, CH4_PilotToneFreq = 30916,
        CH1_PilotToneLoThr = 30920, CH2_PilotToneLoThr = 30924, CH3_PilotToneLoThr = 30928, CH4_PilotToneLoThr = 30932,
        CH1_PilotToneUpThr = 30936, CH2_PilotToneUpThr = 30940, CH3_PilotToneUpThr = 30944, CH4_PilotToneUpThr = 30948,
        CH1_Z1FreqMeter = 30956, CH2_Z1FreqMeter = 30960, CH3_Z1FreqMeter = 30964, CH4_Z1FreqMeter = 30968,
        CH1_Z1FreqLoThr = 30972, CH2_Z1FreqLoThr = 30976, CH3_Z1FreqLoThr = 30980, CH4_Z1FreqLoThr = 30984,
        CH1_Z1FreqUpThr = 30988, CH2_Z1FreqUpThr = 30992, CH3_Z1FreqUpThr = 30996, CH4_Z1FreqUpThr = 31000,
    }
}
