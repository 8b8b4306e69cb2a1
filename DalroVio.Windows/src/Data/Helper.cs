/*
 * Turns a collection source into something that can be enumerated: null stays null, an IEnumerable
 * is returned unchanged, an IListSource yields the list from GetList(), and any other object gives
 * null.
 */
using System.Collections;
using System.ComponentModel;

namespace DalroVio.Windows.Data
{
    public static class Helper
    {
        public static IEnumerable GetEnumerable(object source)
        {
            if (source == null)
                return null;

            var sourceEnumerable = source as IEnumerable;
            if (sourceEnumerable != null)
                return sourceEnumerable;

            var sourceList = source as IListSource;
            if (sourceList != null)
                return sourceList.GetList();

            return null;
        }
    }
}
