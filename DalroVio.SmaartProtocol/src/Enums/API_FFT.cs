namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// FFT size of a measurement; MTW is the multi-time-window mode.
    /// </summary>
    public enum API_FFT
    {
        MTW = 1,
        FFT128 = 128,
        FFT256 = 256,
        FFT512 = 512,
        FFT1k = 1024,
        FFT2k = 2048,
        FFT4k = 4096,
        FFT8k = 8192,
        FFT16k = 16384,
        FFT32k = 32768,
        FFT64k = 65536,
        FFT128k = 131072,
        FFT256k = 262144,
        FFT512k = 524288,
    }
}
