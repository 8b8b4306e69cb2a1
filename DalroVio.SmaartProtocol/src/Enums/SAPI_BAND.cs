/*
 * Banding widths, 0 for none, then octave fractions narrowing down to 48th.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_BAND
    {
        SapiBandNone = 0,
        SapiBandOctave = 1,
        SapiBand3rd = 2,
        SapiBand6th = 3,
        SapiBand12th = 4,
        SapiBand24th = 5,
        SapiBand48th = 6,
    }
}
