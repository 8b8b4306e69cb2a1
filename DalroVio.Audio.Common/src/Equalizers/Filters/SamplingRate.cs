namespace DalroVio.Audio.Common.Equalizers.Filters
{
    /// <summary>
    /// The XTA's sampling rate.
    /// </summary>
    public enum SamplingRate : uint
    {
        /// <summary>
        /// 96 kHz.
        /// </summary>
        At96kHz = 0x00000000,
        /// <summary>
        /// 48 kHz.
        /// </summary>
        At48kHz = 0x00000001,
    }
}
