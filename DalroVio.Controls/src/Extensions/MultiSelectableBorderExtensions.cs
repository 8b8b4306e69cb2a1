using System.Collections.Generic;

namespace DalroVio.Controls
{
    public static class MultiSelectableBorderExtensions
    {
        /// <summary>
        /// The items a click on <paramref name="border"/> selects (its own item and those a derived border adds), for
        /// callers outside the border.
        /// </summary>
        public static List<object> GetFullItemsToSelect(this MultiSelectableBorder border)
        {
            return border.FullItemsToSelect;
        }
    }
}
