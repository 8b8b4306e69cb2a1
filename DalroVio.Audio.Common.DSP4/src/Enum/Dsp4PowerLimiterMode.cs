namespace DalroVio.Audio.Common.DSP4.Enum
{
    /// <summary>
    /// Power limiter mode. The value is the 16-bit mode code of the limiter block: the write
    /// message sends Anticipated 1, Clip 2, Limited 3, NoClip 4; the reply reads 1 OptimizeWatts,
    /// 2 Watts, 3 dBV, 4 Volts; the model's export writes Soft_Compressor 1, Soft_Peak 2,
    /// Two_Step_Compressor 3, Limit 4. Names of one code are one mode.
    /// </summary>
    public enum Dsp4PowerLimiterMode : ushort
    {
        Anticipated = 1,
        OptimizeWatts = Anticipated,
        Soft_Compressor = Anticipated,

        Clip = 2,
        Watts = Clip,
        Soft_Peak = Clip,

        Limited = 3,
        dBV = Limited,
        Two_Step_Compressor = Limited,

        NoClip = 4,
        Volts = NoClip,
        Limit = NoClip,
    }
}
