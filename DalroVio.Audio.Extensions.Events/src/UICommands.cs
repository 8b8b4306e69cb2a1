/*
 * Declares shared routed commands, each named and owned by UIElement, for clearing events and for
 * creating, adding, editing and removing recipients. The commands carry no logic of their own, so
 * whichever element binds them decides what each one does.
 */
using System.Windows.Input;

namespace DalroVio.Audio.Extensions.Events
{
    public static class UICommands
    {
        #region Public Fields

        public static readonly RoutedCommand ClearEvents = new RoutedCommand("ClearEvents", typeof(System.Windows.UIElement));

        public static readonly RoutedCommand CreateRecipient = new RoutedCommand("CreateRecipient", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand AddRecipient = new RoutedCommand("AddRecipient", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand EditRecipient = new RoutedCommand("EditRecipient", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand RemoveRecipient = new RoutedCommand("RemoveRecipient", typeof(System.Windows.UIElement));

        #endregion
    }
}
