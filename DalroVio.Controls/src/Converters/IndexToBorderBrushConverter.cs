/*
 * Returns a Thickness that marks the edges between list neighbours: zero for a lone item, and
 * otherwise the parsed thickness on one or two sides. For Top or Bottom, the first item gets its
 * right side, the last its left, and middle items both. For Left or Right, the first gets bottom,
 * the last top, and middle items both.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Converters
{
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public class IndexToBorderBrushConverter : IndexToBaseConverter
    {
        #region Singleton implementation

        public static IndexToBorderBrushConverter Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly IndexToBorderBrushConverter _Instance = new IndexToBorderBrushConverter();
        }

        #endregion

        private IndexToBorderBrushConverter()
        {
        }

        // if there are 1 elements in a list, do not render the border brush
        protected override object ReturnForSingleElement(object parameter)
        {
            return new Thickness(0, 0, 0, 0);
        }

        protected override object ReturnForFirstElement(object parameter)
        {
            // For example, "2_Left" gives Thickness(0, 0, 0, 2). A null parameter uses thickness 5
            // and Top, giving (0, 0, 5, 0).
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            return position switch
            {
                Dock.Top or Dock.Bottom => new Thickness(0, 0, thick, 0),
                Dock.Left or Dock.Right => new Thickness(0, 0, 0, thick),
                _ => new Thickness(0, 0, 0, 0),
            };
        }

        protected override object ReturnForLastElement(object parameter, int index)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            // Mirrors the first-element case onto the opposite side, for example "2_Top" gives (2,
            // 0, 0, 0).
            return position switch
            {
                Dock.Top or Dock.Bottom => new Thickness(thick, 0, 0, 0),
                Dock.Left or Dock.Right => new Thickness(0, thick, 0, 0),
                _ => new Thickness(0, 0, 0, 0),
            };
        }

        protected override object ReturnForMiddleElement(object parameter, int index)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            // Middle items get both edges, for example "2_Left" gives (0, 2, 0, 2).
            return position switch
            {
                Dock.Top or Dock.Bottom => new Thickness(thick, 0, thick, 0),
                Dock.Left or Dock.Right => new Thickness(0, thick, 0, thick),
                _ => new Thickness(0, 0, 0, 0),
            };
        }
    }
}
