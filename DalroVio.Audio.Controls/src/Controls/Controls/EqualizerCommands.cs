using System.Windows.Input;

namespace DalroVio.Audio.Controls.Controls
{
	/// <summary>
	/// The routed commands of an equalizer's filter list (a layer's context menu): the view that
	/// shows the layer binds them to its handlers with CommandBindings.
	/// </summary>
	public static class EqualizerCommands
	{
		public static readonly RoutedUICommand RemoveFilter = new RoutedUICommand("Remove filter", "RemoveFilter", typeof(EqualizerCommands));
		public static readonly RoutedUICommand RemoveAllFilters = new RoutedUICommand("Remove all filters", "RemoveAllFilters", typeof(EqualizerCommands));
		public static readonly RoutedUICommand RemoveAllFiltersButThis = new RoutedUICommand("Remove all filters but this", "RemoveAllFiltersButThis", typeof(EqualizerCommands));
		public static readonly RoutedUICommand DisableAllFilters = new RoutedUICommand("Disable all filters", "DisableAllFilters", typeof(EqualizerCommands));
		public static readonly RoutedUICommand EnableAllFilters = new RoutedUICommand("Enable all filters", "EnableAllFilters", typeof(EqualizerCommands));
		public static readonly RoutedUICommand SwitchLayerMode = new RoutedUICommand("Switch layer mode", "SwitchLayerMode", typeof(EqualizerCommands));
	}
}
