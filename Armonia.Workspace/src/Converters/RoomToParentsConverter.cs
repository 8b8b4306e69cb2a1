/*
 * Converts a room into the ordered chain of its ancestors, from the topmost room down to its
 * direct parent, leaving out the room itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts a Room to its list of parents
    /// </summary>
    public class RoomToParentsConverter : IValueConverter
    {
        #region Static methods and fields
        private static class Instancer
        {
            internal static readonly RoomToParentsConverter _Instance = new RoomToParentsConverter();
        }

        /// <summary>
        /// Gets the instance of this converter
        /// </summary>
        public static RoomToParentsConverter Default => Instancer._Instance;
        #endregion

        /// <summary>
        /// The constructor is private, so the shared Default instance is the only one.
        /// </summary>
        private RoomToParentsConverter() { }

        #region IValueConverter Membri di

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parentRoom = value as BaseRoom;
            var parents = new List<BaseRoom>();

            // Walks upward through Parent links, inserting each parent at index 0 so the list runs
            // from root to direct parent. For a room C under B under A, the list grows from [B] to
            // [A, B]. A null or non-room input, or a room with no parent, returns an empty list
            // rather than DoNothing.
            while (parentRoom != null && parentRoom.Parent != null)
            {
                parents.Insert(0, parentRoom.Parent);
                parentRoom = parentRoom.Parent;
            }
            return parents;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
