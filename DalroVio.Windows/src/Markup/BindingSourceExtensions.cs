using System.Windows.Data;

namespace DalroVio.Windows.Markup
{
    /// <summary>
    /// Turns a plain value into a binding, where an API takes bindings (the parts of a
    /// <see cref="Localization.LocalizedText"/> or of a <see cref="FormattedTextBinding"/>).
    /// </summary>
    public static class BindingSourceExtensions
    {
        /// <summary>
        /// A one-time binding whose value is <paramref name="value"/> itself.
        /// </summary>
        public static Binding AsBinding(this object value)
        {
            return new Binding { Source = value, Mode = BindingMode.OneTime };
        }
    }
}
