using WpfPoint = System.Windows.Point; using PrivomexPoint = DalroVio.Graphics.Point;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    /// <summary>
    /// Wraps the desktop UI point converter with two-way conversion to the library point type.
    /// </summary>
    public class WpfPointConverterEx : WpfConverterEx<WpfPoint, PrivomexPoint>
    {
        public WpfPointConverterEx() : base(new System.Windows.PointConverter(), new PrivomexPointConverterEx()) { }
    }
}
