/*
 * Single-bit data kinds, combinable by OR; keys of the data buffers.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_DATA_TYPE
    {
        SapiDataFreq = 1 << 0,//1
        SapiDataMag = 1 << 1,//2
        SapiDataPhase = 1 << 2,//4
        SapiDataCoh = 1 << 3,//8
    }
}
