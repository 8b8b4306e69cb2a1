using System.Windows;
using System.Windows.Data;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Binding helpers for a <see cref="FrameworkElement"/>.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Binds <paramref name="property"/> of <paramref name="element"/> to <paramref name="path"/>
        /// on its DataContext, through <paramref name="converter"/>.
        /// </summary>
        public static BindingExpressionBase SetBinding(this FrameworkElement element, DependencyProperty property, string path, IValueConverter converter)
        {
            return element.SetBinding(property, new Binding(path) { Converter = converter });
        }
    }
}
