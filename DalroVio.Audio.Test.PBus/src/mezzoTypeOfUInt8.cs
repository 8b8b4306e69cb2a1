namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// 1-byte enable registers of the Mezzo diagnostic area, one per channel; the value is the
    /// register address.
    /// </summary>
    public enum mezzoTypeOfUInt8 : uint
    {
        CH1_PilotToneGenEna = 30864, CH2_PilotToneGenEna = 30865, CH3_PilotToneGenEna = 30866, CH4_PilotToneGenEna = 30867,
        CH1_PilotToneAlarmEna = 30900, CH2_PilotToneAlarmEna = 30901, CH3_PilotToneAlarmEna = 30902, CH4_PilotToneAlarmEna = 30903,
        CH1_Z1FreqAlarmEna = 30952, CH2_Z1FreqAlarmEna = 30953, CH3_Z1FreqAlarmEna = 30954, CH4_Z1FreqAlarmEna = 30955,
    }
}
