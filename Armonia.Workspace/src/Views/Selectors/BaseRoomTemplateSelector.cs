/*
 * Picks a room-related DataTemplate by the runtime type of the bound item, reading each one by key
 * from the shared RoomTemplate.Istance, through one lazily created instance exposed as Istance.
 */
namespace Armonia.Workspace.Views.Selectors
{
    using System.Windows.Controls;
    using System.Windows;
    using Armonia.Workspace.Themes;
    using DalroVio.Audio.Windows.Rooms;

    public class BaseRoomTemplateSelector : DataTemplateSelector
    {
        private static BaseRoomTemplateSelector m_istance;
        /// <summary>
        /// Created on first read and reused afterwards; the private constructor leaves this as the
        /// only way to obtain one.
        /// </summary>
        public static BaseRoomTemplateSelector Istance => m_istance ?? (m_istance = new BaseRoomTemplateSelector());

        private BaseRoomTemplateSelector() : base() { }       

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is Room)
            {
                return RoomTemplate.Istance["DATA_Room"] as DataTemplate;
            }

            if (item is RoomContainer)
            {
                return RoomTemplate.Istance["DATA_RoomContainer"] as DataTemplate;
            }


            // RoomsManager shares the RoomContainer template; any other item, including null, gets
            // null.
            if (item is RoomsManager)
            {
                return RoomTemplate.Istance["DATA_RoomContainer"] as DataTemplate;
            }

            return null;
        }
    }
}
