using System.Windows;
using System.Windows.Media;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Typed resource look-up from any <see cref="DependencyObject"/>.
    /// </summary>
    public static class DependencyObjectResourceExtensions
    {
        /// <summary>
        /// Looks up the resource <paramref name="key"/> from <paramref name="obj"/> (element, then its
        /// ancestors, then the application) and returns it when it is a <typeparamref name="T"/>; otherwise null.
        /// </summary>
        /// <param name="obj">The object the search starts from</param>
        /// <param name="key">The resource key (a string or a type)</param>
        /// <param name="searchParents">When <paramref name="obj"/> cannot hold resources itself (a plain visual),
        /// search from its nearest visual or logical parent that can; when false, such an object finds nothing</param>
        public static T TryFindResource<T>(this DependencyObject obj, object key, bool searchParents = false) where T : class
        {
            DependencyObject current = obj;
            while (current != null)
            {
                if (current is FrameworkElement element)
                {
                    return element.TryFindResource(key) as T;
                }

                if (current is FrameworkContentElement contentElement)
                {
                    return contentElement.TryFindResource(key) as T;
                }

                if (!searchParents)
                {
                    return null;
                }

                current = current is Visual || current is System.Windows.Media.Media3D.Visual3D
                    ? System.Windows.Media.VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            }

            return null;
        }
    }
}
