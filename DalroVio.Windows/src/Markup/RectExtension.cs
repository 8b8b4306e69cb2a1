using System.Windows;
using System.Windows.Markup;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// Extension that returns a rectangle, either from a string like <c>150,0,0,0</c> or from xamld like <c>{Binding ...}</c>
    /// </summary>
    [MarkupExtensionReturnType(typeof(Rect))]
    public class RectExtension : DirectValueExtension<Rect>
    {
        /// <summary>
        /// Wraps an already built Rect unchanged.
        /// </summary>
        public RectExtension(Rect value) : base(value)
        {
        }
        /// <summary>
        /// Arguments follow the Rect order: x, y, width, height, so "150,0,0,0" is a zero-sized
        /// rectangle at x 150.
        /// </summary>
        public RectExtension(double x, double y, double width, double height) : base(new Rect(x, y, width, height))
        {
        }
    }
}
