/*
 * Mutable value type holding a logo string, a logo name and an integer type.
 */
namespace DalroVio.Audio.Common.WMT
{
    public struct WMTImage
    {
        public string Logo { get; set; }
        public string LogoName { get; set; }
        public int Type { get; set; }
    }
}
