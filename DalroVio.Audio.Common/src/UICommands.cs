/*
 * Declares six routed commands for filter editing, all owned by UIElement. Elements raise them,
 * and ancestors handle them through command bindings.
 */
using System.Windows.Input;

namespace DalroVio.Audio.Common
{
    public static class UICommands
    {
        public static readonly RoutedCommand RemoveFilter = new RoutedCommand("RemoveFilter", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand RemoveAllFilters = new RoutedCommand("RemoveAllFilters", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand RemoveAllFiltersButThis = new RoutedCommand("RemoveAllFiltersButThis", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand DisableAllFilters = new RoutedCommand("DisableAllFilters", typeof(System.Windows.UIElement));
        public static readonly RoutedCommand EnableAllFilters = new RoutedCommand("EnableAllFilters", typeof(System.Windows.UIElement));
        /// <summary>
        /// The registered name differs from the field name. Bindings refer to the static field, not
        /// the name string.
        /// </summary>
        public static readonly RoutedCommand SwitchInputEQLayerMode = new RoutedCommand("SwitchIEQLayerMode", typeof(System.Windows.UIElement));
    }
}
