/*
 * Uint-backed sample encoding with L24 as 0 and L16 as 1; SdpData parses it by name.
 */
namespace DalroVio.Wrapper.Audinate.Enums
{
    public enum EncodingType : uint
    {
        L24 = 0,
        L16,
    }
}
