/*
 * Smoothing widths for magnitude and phase, 0 for none, then octave fractions down to 48th.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_SMOOTH
    {
        SapiSmoothNone = 0,
        SapiSmoothOct = 1,
        SapiSmooth3Rd = 2,
        SapiSmooth6Th = 3,
        SapiSmooth12Th = 4,
        SapiSmooth24Th = 5,
        SapiSmooth48Th = 6,
    }
}
