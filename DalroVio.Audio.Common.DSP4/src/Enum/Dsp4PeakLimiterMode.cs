namespace DalroVio.Audio.Common.DSP4.Enum
{
    /// <summary>
    /// Peak limiter mode: bit 1 of the limiter's mode word (bit 0 is the enable flag). The write
    /// message sets the bit for RMS, the model for Compressor, and the reply reads a set bit as
    /// Volts and a clear one as dBV; Limiter, the model's default, leaves it clear.
    /// </summary>
    public enum Dsp4PeakLimiterMode : byte
    {
        Limiter = 0,
        dBV = Limiter,

        Compressor = 1,
        RMS = Compressor,
        Volts = Compressor,
    }
}
