/*
 * FFT sizes whose values equal the point count, powers of two from 128 to 524288, plus SapiFFTMTW
 * held at 1 outside that range.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_FFT
    {
        SapiFFTMTW = 1,
        SapiFFT128 = 128,
        SapiFFT256 = 256,
        SapiFFT512 = 512,
        SapiFFT1k = 1024,
        SapiFFT2k = 2048,
        SapiFFT4k = 4096,
        SapiFFT8k = 8192,
        SapiFFT16k = 16384,
        SapiFFT32k = 32768,
        SapiFFT64k = 65536,
        SapiFFT128k = 131072,
        SapiFFT256k = 262144,
        SapiFFT512k = 524288,
    }
}
