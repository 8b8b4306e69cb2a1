/*
 * Defines an abstract argument base, one status-message argument type, and a static catalogue of
 * WPF RoutedCommand instances shared across the UI. Each command is a single static object, and
 * invokers and CommandBinding handlers must use the same field, because bindings match commands by
 * reference, not by name. Executing a RoutedCommand raises PreviewExecuted and Executed routed
 * events from the target up the element tree until a CommandBinding handles them, and CanExecute
 * follows the same route. None of these commands carries input gestures, so keyboard shortcuts
 * must come from InputBindings.
 */
using DalroVio.Diagnostics.Logging;
using System.Windows;
using System.Windows.Input;

namespace Armonia.Common
{
    /// <summary>
    /// Abstract, with a protected constructor and no members, so it only marks argument types and
    /// only derived classes can be created.
    /// </summary>
    public abstract class UICommandArgs
    {
        protected UICommandArgs()
        {
        }
    }

    public class ShowStatusMessageCommandArgs : UICommandArgs
    {
        public LogMessageType MessageType { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Leaves Message null and MessageType at its enum default, for construction through object
        /// initializers or XAML.
        /// </summary>
        public ShowStatusMessageCommandArgs()
        {
        }

        public ShowStatusMessageCommandArgs(LogMessageType type, string message)
        {
            MessageType = type;
            Message = message;
        }
    }

    /// <summary>
    /// The fields are built during type initialization in declaration order; because they are
    /// readonly, no command can be swapped after startup, so handlers registered against one stay
    /// valid.
    /// </summary>
    public static class UICommands
    {
        /// <summary>
        /// The constructor's two arguments become the command's Name and OwnerType; routing still
        /// starts at the target element whatever they are.
        /// </summary>
        public static readonly RoutedCommand DiscoveryRemoteEntities = new RoutedCommand("DiscoveryRemoteEntities", typeof(FrameworkElement));
        public static readonly RoutedCommand AddAndLinkEntity = new RoutedCommand("AddAndLinkEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand AddAndLinkAllEntities = new RoutedCommand("AddAndLinkAllEntities", typeof(FrameworkElement));
        public static readonly RoutedCommand AddEntity = new RoutedCommand("AddEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand RemoveEntity = new RoutedCommand("RemoveEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand CopyEntity = new RoutedCommand("CopyEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand PasteEntity = new RoutedCommand("PasteEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowDisplayMode = new RoutedCommand("ShowDisplayMode", typeof(FrameworkElement));
        public static readonly RoutedCommand ReplaceWith = new RoutedCommand("ReplaceWith", typeof(FrameworkElement));
        public static readonly RoutedCommand LinkEntity = new RoutedCommand("LinkEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand UnlinkEntity = new RoutedCommand("UnlinkEntity", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowEntityDetails = new RoutedCommand("ShowEntityDetails", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowSystemStatus = new RoutedCommand("ShowSystemStatus", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowEntityDetailsFromWidget = new RoutedCommand("ShowEntityDetailsFromWidget", typeof(FrameworkElement));
        public static readonly RoutedCommand SelectEntityInWorkspace = new RoutedCommand("SelectEntityInWorkspace", typeof(FrameworkElement));
        public static readonly RoutedCommand HideEntityDetails = new RoutedCommand("HideEntityDetails", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowAllEntityDetails = new RoutedCommand("ShowAllEntityDetails", typeof(FrameworkElement));
        public static readonly RoutedCommand HideAllEntityDetails = new RoutedCommand("HideAllEntityDetails", typeof(FrameworkElement));
        public static readonly RoutedCommand ShowEntitiesWindow = new RoutedCommand("ShowEntitiesWindow", typeof(FrameworkElement));
        public static readonly RoutedCommand AddDecorator = new RoutedCommand("AddDecorator", typeof(FrameworkElement));
        /// <summary>
        /// From here on, the owner type is UIElement, and the commands route the same way as
        /// before.
        /// </summary>
        public static readonly RoutedCommand ShowStatusMessage = new RoutedCommand("ShowStatusMessage", typeof(UIElement));
        public static readonly RoutedCommand ViewSystemDetails = new RoutedCommand("ViewSystemDetails", typeof(UIElement));
        public static readonly RoutedCommand Import = new RoutedCommand("Import", typeof(UIElement));
		/// <summary>
		/// Same pattern, and as in every entry here, the name string matches the field name.
		/// </summary>
		public static readonly RoutedCommand ImportCustomFir = new RoutedCommand("ImportCustomFir", typeof(UIElement));
		public static readonly RoutedCommand Export = new RoutedCommand("Export", typeof(UIElement));
        public static readonly RoutedCommand ExportSnapshot = new RoutedCommand("ExportSnapshot", typeof(UIElement));
        public static readonly RoutedCommand Blink = new RoutedCommand("Blink", typeof(UIElement));
        public static readonly RoutedCommand BypassInputEq = new RoutedCommand("BypassInputEq", typeof(UIElement));
        public static readonly RoutedCommand ApplyBypassInputEq = new RoutedCommand("ApplyBypassInputEq", typeof(UIElement));
        public static readonly RoutedCommand PresetMgmt = new RoutedCommand("PresetMgmt", typeof(UIElement));
        public static readonly RoutedCommand Reset = new RoutedCommand("Reset", typeof(UIElement));
        public static readonly RoutedCommand PresetLoad = new RoutedCommand("PresetLoad", typeof(UIElement));
        public static readonly RoutedCommand PresetStore = new RoutedCommand("PresetStore", typeof(UIElement));
        public static readonly RoutedCommand CurrentPresetStore = new RoutedCommand("CurrentPresetStore", typeof(UIElement));
        public static readonly RoutedCommand LinkSelected = new RoutedCommand("LinkSelected", typeof(UIElement));
        public static readonly RoutedCommand LinkApply = new RoutedCommand("LinkApply", typeof(UIElement));
        public static readonly RoutedCommand UnlinkApply = new RoutedCommand("UnlinkApply", typeof(UIElement));
        public static readonly RoutedCommand Login = new RoutedCommand("Login", typeof(UIElement));
        public static readonly RoutedCommand Logout = new RoutedCommand("Logout", typeof(UIElement));
        public static readonly RoutedCommand Refresh = new RoutedCommand("Refresh", typeof(UIElement));
        /// <summary>
        /// Adding a command means adding one field here and a CommandBinding on some element on the
        /// route up from the invoking target.
        /// </summary>
        public static readonly RoutedCommand MoveToAnotherRoom = new RoutedCommand("MoveToAnotherRoom", typeof(UIElement));
    }
}
