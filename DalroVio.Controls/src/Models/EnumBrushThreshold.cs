using System.Windows.Media;

namespace DalroVio.Controls.Models
{
    /// <summary>
    /// Pairs an enum value with the brush <see cref="Converters.EnumToBrushConverter"/> gives for it.
    /// </summary>
    public class EnumBrushThreshold
    {
        public object Value { get; set; }

        public Brush Brush { get; set; }
    }
}
