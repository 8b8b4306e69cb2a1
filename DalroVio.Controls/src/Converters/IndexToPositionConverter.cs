/*
 * Maps each element case reported by IndexToBaseConverter to the matching PositionInArray member,
 * Single, First, Last or Middle. It ignores both the converter parameter and the index, and the
 * private constructor leaves Default as the only instance.
 */
using DalroVio.Controls.Enums;

namespace DalroVio.Controls.Converters
{
    public class IndexToPositionConverter : IndexToBaseConverter
    {
        public static IndexToPositionConverter Default { get { return Instancer._Instance; } }

        private IndexToPositionConverter() { }

        protected override object ReturnForSingleElement(object parameter)
        {
            return PositionInArray.Single;
        }

        protected override object ReturnForFirstElement(object parameter)
        {
            return PositionInArray.First;
        }

        /// <summary>
        /// Only the case chosen by the base class matters here; the index argument goes unused.
        /// </summary>
        protected override object ReturnForLastElement(object parameter,int index)
        {
            return PositionInArray.Last;
        }

        protected override object ReturnForMiddleElement(object parameter,int index)
        {
            return PositionInArray.Middle;
        }

        //Singleton implementation
        private static class Instancer { internal static readonly IndexToPositionConverter _Instance = new IndexToPositionConverter(); }
    }
}
