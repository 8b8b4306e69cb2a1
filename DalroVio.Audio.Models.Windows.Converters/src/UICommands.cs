using System.Windows;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Windows
{
    /// <summary>
    /// These are routed commands shared by the equalizer and device views. Each one is matched to
    /// its handlers by instance, not by name.
    /// </summary>
    public static class UICommands
    {
        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand RemoveFilter = new RoutedCommand("RemoveFilter", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand RemoveAllFilters = new RoutedCommand("RemoveAllFilters", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand RemoveAllFiltersButThis = new RoutedCommand("RemoveAllFiltersButThis", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand DisableAllFilters = new RoutedCommand("DisableAllFilters", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand EnableAllFilters = new RoutedCommand("EnableAllFilters", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand SwitchInputEQLayerMode = new RoutedCommand("SwitchIEQLayerMode", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand UploadDSPFirmware = new RoutedCommand("UploadDSPFirmware", typeof(UIElement));

        // ReSharper disable once InconsistentNaming
        public static readonly RoutedCommand SetMacAddress = new RoutedCommand("SetMacAddress", typeof(UIElement));
    }
}
