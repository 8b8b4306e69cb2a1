/*
 * Markup extension that hands XAML the bool given to its constructor, returned unchanged and typed
 * as bool.
 */
using System.Windows.Markup;

namespace DalroVio.Windows.Markup
{
    [MarkupExtensionReturnType(typeof(bool))]
    public class BooleanExtension
        : DirectValueExtension<bool>
    {
        public BooleanExtension(bool value)
            : base(value)
        {
        }
    }
}
