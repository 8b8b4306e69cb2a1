/*
 * Supplies the numeric results for the element cases that IndexToBaseConverter distinguishes: zero
 * for a single or first element, and the received index for a last or middle element.
 */
using DalroVio.Controls.Enums;
using System.Windows.Media.Animation;

namespace DalroVio.Controls.Converters
{
    public class IndexToNumberConverter : IndexToBaseConverter
    {
        public static IndexToNumberConverter Default { get { return Instancer._Instance; } }

        private IndexToNumberConverter() { }

        protected override object ReturnForSingleElement(object parameter)
        {
            return 0;
        }

        protected override object ReturnForFirstElement(object parameter)
        {
            return 0;
        }

        /// <summary>
        /// The base class passes in the index; it is returned unchanged and the parameter is
        /// ignored, as in every override here.
        /// </summary>
        protected override object ReturnForLastElement(object parameter, int index)
        {
            return index;
        }

        protected override object ReturnForMiddleElement(object parameter, int index)
        {
            return index;
        }

        //Singleton implementation
        private static class Instancer { internal static readonly IndexToNumberConverter _Instance = new IndexToNumberConverter(); }
    }
}
