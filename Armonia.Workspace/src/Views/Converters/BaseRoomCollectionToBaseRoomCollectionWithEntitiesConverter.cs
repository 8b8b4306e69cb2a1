/*
 * Filters a bound collection of rooms and room containers down to those holding at least one
 * entity that passes a name filter and, when sharing is on, a Dante or AES67 output check. Convert
 * reads the collection, the sharing flag and an optional filter from the bound values. It keeps
 * each top-level item under which findRoomWithEntity finds a matching Room, sorts by name and
 * lists containers before rooms. A true converter parameter puts an empty-named RoomContainer at
 * the head of the result.
 */
using Armonia.Workspace.ViewModels;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class BaseRoomCollectionToBaseRoomCollectionWithEntitiesConverter : IMultiValueConverter
    {

        public static BaseRoomCollectionToBaseRoomCollectionWithEntitiesConverter Default
            => Instancer._Instance;


        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 2)
                return Binding.DoNothing;


            if (!(values[0] is IEnumerable<BaseRoom> collection))
                return Binding.DoNothing;


            // Only text that parses as a bool, such as True or false, sets sharing; anything else
            // leaves it false.
            bool.TryParse(values[1].ToString(), out var sharing);

            var filter = string.Empty;
            if (values.Length > 2)
            {
                try
                {
                    // A non-string third value throws on the cast and is swallowed, leaving the
                    // empty filter; a null value gives a null filter, which isValidAmplifier
                    // treats like an empty one.
                    filter = (string)values[2];
                }
                catch { }
            }

            bool useEmptyRoomContainer = false;
            if (parameter != null)
                bool.TryParse(parameter.ToString(), out useEmptyRoomContainer);

            var orderBy = collection.Where(r => findRoomWithEntity(r, filter, sharing) != null).OrderBy(room => room.Name).ToList();
            // Items that are neither RoomContainer nor Room are dropped here, and each group keeps
            // the name order from the previous step.
            var containersWithEntities = orderBy.OfType<RoomContainer>()
                .Concat(orderBy.OfType<Room>().OfType<object>()).ToList();

            if (useEmptyRoomContainer)
                containersWithEntities.Insert(0, new RoomContainer(string.Empty));

            return containersWithEntities;
        }

        /// <summary>
        /// Depth-first search: a Room matches on its own entities, a container then searches its
        /// child Rooms, and every item finally searches its child RoomContainers, returning the
        /// first Room found or null.
        /// </summary>
        private static Room findRoomWithEntity(BaseRoom baseRoom, string filter, bool sharing)
        {
            var room = baseRoom as Room;
            var container = baseRoom as RoomContainer;
            if (room?.GetItems().OfType<IEntity>().Any(e => isValidAmplifier(e, filter, sharing)) == true)
                return room;
            if (container != null)
            {
                foreach (var currBaseRoom in baseRoom.GetItems().OfType<Room>())
                {
                    var foundRoom = findRoomWithEntity(currBaseRoom, filter, sharing);
                    if (foundRoom != null)
                        return foundRoom;
                }
            }

            foreach (var currContainer in baseRoom.GetItems().OfType<RoomContainer>())
            {
                var foundRoom = findRoomWithEntity(currContainer, filter, sharing);
                if (foundRoom != null)
                    return foundRoom;
            }
            return null;
        }

        private static bool isValidAmplifier(IEntity amplifier, string filter, bool sharing)
        {
            return (string.IsNullOrEmpty(filter) || nameContainsFilter(amplifier.Name, filter)) && (!sharing || amplifierSupportsDanteOuts(amplifier));
        }

        private static bool nameContainsFilter(string name, string filter)
        {
            // Case-insensitive substring test; for example, name Main AMP 1 with filter amp
            // lowercases to main amp 1 and matches.
            return name.ToLowerInvariant().Contains(filter.ToLowerInvariant());
        }

        private static bool amplifierSupportsDanteOuts(IEntity entity)
        {
            var entityModel = entity.Model;
            return ((entityModel is ISupportDanteRoute || entityModel is ISupportAes67Route) && entity is IProvideDanteOuts);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly BaseRoomCollectionToBaseRoomCollectionWithEntitiesConverter _Instance = new BaseRoomCollectionToBaseRoomCollectionWithEntitiesConverter();
        }
    }

}
