/*
 * Resolution read from a live transfer data reply: 0 for Nb, then octave fractions to 48th.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_RESOLUTION
    {
        SapiResolutionNb = 0,
        SapiResolutionOct = 1,
        SapiResolution3Rd = 2,
        SapiResolution6Th = 3,
        SapiResolution12Th = 4,
        SapiResolution24Th = 5,
        SapiResolution48Th = 6,
    }
}
