using WpfColor = System.Windows.Media.Color; using PrivomexColor = DalroVio.Graphics.Media.Color;

namespace DalroVio.Graphics.Windows.TypeConverters
{
    /// <summary>
    /// Wraps the desktop UI color converter with two-way conversion to the library color type.
    /// </summary>
    public class WpfColorConverterEx : WpfConverterEx<WpfColor, PrivomexColor>
    {
        public WpfColorConverterEx() : base(new System.Windows.Media.ColorConverter(), new PrivomexColorConverterEx()) { }
    }
}
