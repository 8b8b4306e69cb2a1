namespace DalroVio.Audio.Features.Events
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Represents a set of application commands.
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// Clears all events.
        /// </summary>
        public static readonly RoutedCommand ClearEvents = new RoutedCommand("ClearEvents", typeof(UIElement));

        /// <summary>
        /// Creates a new recipient.
        /// </summary>
        public static readonly RoutedCommand CreateRecipient = new RoutedCommand("CreateRecipient", typeof(UIElement));

        /// <summary>
        /// Adds a new recipient.
        /// </summary>
        public static readonly RoutedCommand AddRecipient = new RoutedCommand("AddRecipient", typeof(UIElement));

        /// <summary>
        /// Edits the selected recipient.
        /// </summary>
        public static readonly RoutedCommand EditRecipient = new RoutedCommand("EditRecipient", typeof(UIElement));

        /// <summary>
        /// Removes the selected recipient.
        /// </summary>
        public static readonly RoutedCommand RemoveRecipient = new RoutedCommand("RemoveRecipient", typeof(UIElement));
    }
}
