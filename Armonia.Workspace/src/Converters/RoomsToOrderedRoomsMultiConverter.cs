/*
 * Sorts the room sequence in the first binding value by ascending Index. Values after the first
 * are not read here, but as bindings of a multi-binding, a change in any of them still makes
 * Convert run again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts the rooms list in ascending order of index
    /// </summary>
    public class RoomsToOrderedRoomsMultiConverter : IMultiValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly RoomsToOrderedRoomsMultiConverter _Instance = new RoomsToOrderedRoomsMultiConverter();
        }

        /// <summary>
        /// Gets the instance of this converter
        /// </summary>
        public static RoomsToOrderedRoomsMultiConverter Default => Instancer._Instance;
        #endregion

        private RoomsToOrderedRoomsMultiConverter() { }

        #region IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty values array, or a first value that is not a sequence of BaseRoom,
            // leaves the target unchanged.
            if (values == null || values.Length < 1)
                return Binding.DoNothing;

            var rooms = values[0] as IEnumerable<BaseRoom>;

            if (rooms == null)
                return Binding.DoNothing;

            // OrderBy is deferred and stable. Sorting happens when the target enumerates the
            // result, and rooms with equal Index keep their source order.
            return rooms.OrderBy(room => room.Index);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
