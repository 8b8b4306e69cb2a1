using WpfRect = System.Windows.Rect; using PrivomexRect = DalroVio.Graphics.Rect;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    /// <summary>
    /// Wraps the desktop UI rect converter with two-way conversion to the library rect type.
    /// </summary>
    public class WpfRectConverterEx : WpfConverterEx<WpfRect, PrivomexRect>
    {
        public WpfRectConverterEx() : base(new System.Windows.RectConverter(), new PrivomexRectConverterEx()) { }
    }
}
