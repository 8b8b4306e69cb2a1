/*
 * Declares five routed commands owned by UIElement, for clearing events and for creating, adding,
 * editing and removing recipients. They are shared static instances, so command bindings and
 * sources must reference these same objects.
 */
using System.Windows.Input;
using System.Windows;
namespace DalroVio.Audio.Features.Events
{
    public static class UICommands
    {
        public static readonly RoutedCommand ClearEvents = new RoutedCommand("ClearEvents", typeof(UIElement));
        public static readonly RoutedCommand CreateRecipient = new RoutedCommand("CreateRecipient", typeof(UIElement));
        public static readonly RoutedCommand AddRecipient = new RoutedCommand("AddRecipient", typeof(UIElement));
        public static readonly RoutedCommand EditRecipient = new RoutedCommand("EditRecipient", typeof(UIElement));
        public static readonly RoutedCommand RemoveRecipient = new RoutedCommand("RemoveRecipient", typeof(UIElement));
    }
}
