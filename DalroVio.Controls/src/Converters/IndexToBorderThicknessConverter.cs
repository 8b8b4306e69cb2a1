/*
 * Returns a full border of the parsed thickness for a lone or first item. Last and middle items
 * omit one side: the left side for Top or Bottom, and the top side for Left or Right. Unnamed
 * numeric Dock values keep all four sides.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Converters
{
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public class IndexToBorderThicknessConverter : IndexToBaseConverter
    {
        #region Singleton implementation

        public static IndexToBorderThicknessConverter Default => Instancer._Instance;

        private static class Instancer
        {
            static Instancer()
            {
            }

            internal static readonly IndexToBorderThicknessConverter _Instance = new IndexToBorderThicknessConverter();
        }

        #endregion

        private IndexToBorderThicknessConverter()
        {
        }

        /// <summary>
        /// A lone item and a first item get the same uniform border, for example 5 on each side
        /// when the parameter is null.
        /// </summary>
        protected override object ReturnForSingleElement(object parameter)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            return new Thickness(thick, thick, thick, thick);
        }

        protected override object ReturnForFirstElement(object parameter)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            return new Thickness(thick, thick, thick, thick);
        }

        protected override object ReturnForLastElement(object parameter, int index)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            // For example, "1_Top" gives (0, 1, 1, 1) and "1_Left" gives (1, 0, 1, 1).
            return position switch
            {
                Dock.Top or Dock.Bottom => new Thickness(0, thick, thick, thick),
                Dock.Left or Dock.Right => new Thickness(thick, 0, thick, thick),
                _ => new Thickness(thick, thick, thick, thick),
            };
        }

        protected override object ReturnForMiddleElement(object parameter, int index)
        {
            TryParseBorderParameters(parameter, out var thick, out var position, out var attachToEdge);
            // Identical to the last-element result, so after the first item every item omits the
            // same side.
            return position switch
            {
                Dock.Top or Dock.Bottom => new Thickness(0, thick, thick, thick),
                Dock.Left or Dock.Right => new Thickness(thick, 0, thick, thick),
                _ => new Thickness(thick, thick, thick, thick),
            };
        }
    }
}
