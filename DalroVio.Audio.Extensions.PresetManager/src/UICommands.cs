/*
 * Declares the routed commands that the preset manager's UI binds to, each with UIElement as its
 * owner type. Being static readonly fields, each command is one shared object, so a binding and
 * the control that raises it refer to the same instance. Most actions come in single, all and
 * selected forms. No execution logic is attached to any of these commands.
 */
#region Directives

using System.Windows;
using System.Windows.Input;

#endregion

namespace DalroVio.Audio.Extensions.PresetManager
{
    #region Static Utility Class: UICommands

    public static class UICommands
    {
        /// <summary>
        /// Play commands for one item, every item, or the current selection.
        /// </summary>
        public static readonly RoutedCommand Play = new RoutedCommand("Play", typeof(UIElement));
        public static readonly RoutedCommand PlayAll = new RoutedCommand("Play all", typeof(UIElement));
        public static readonly RoutedCommand PlaySelected = new RoutedCommand("Play selected", typeof(UIElement));

        /// <summary>
        /// Retry commands in the same three forms.
        /// </summary>
        public static readonly RoutedCommand Retry = new RoutedCommand("Retry", typeof(UIElement));
        public static readonly RoutedCommand RetryAll = new RoutedCommand("Retry all", typeof(UIElement));
        public static readonly RoutedCommand RetrySelected = new RoutedCommand("Retry selected", typeof(UIElement));

        /// <summary>
        /// Pause commands in the same three forms.
        /// </summary>
        public static readonly RoutedCommand Pause = new RoutedCommand("Pause", typeof(UIElement));
        public static readonly RoutedCommand PauseAll = new RoutedCommand("Pause all", typeof(UIElement));
        public static readonly RoutedCommand PauseSelected = new RoutedCommand("Pause selected", typeof(UIElement));

        /// <summary>
        /// Stop commands in the same three forms.
        /// </summary>
        public static readonly RoutedCommand Stop = new RoutedCommand("Stop", typeof(UIElement));
        public static readonly RoutedCommand StopAll = new RoutedCommand("Stop all", typeof(UIElement));
        public static readonly RoutedCommand StopSelected = new RoutedCommand("Stop selected", typeof(UIElement));

        /// <summary>
        /// Import of a whole preset list or of a single preset.
        /// </summary>
        public static readonly RoutedCommand ImportList = new RoutedCommand("Import list", typeof(UIElement));
        public static readonly RoutedCommand ImportPreset = new RoutedCommand("Import preset", typeof(UIElement));

        /// <summary>
        /// Export of a whole preset list or of a single preset.
        /// </summary>
        public static readonly RoutedCommand ExportList = new RoutedCommand("Export list", typeof(UIElement));
        public static readonly RoutedCommand ExportPreset = new RoutedCommand("Export preset", typeof(UIElement));

        /// <summary>
        /// Reset of the whole list or of one preset entry.
        /// </summary>
        public static readonly RoutedCommand ResetList = new RoutedCommand("Reset list", typeof(UIElement));
        public static readonly RoutedCommand ResetPresetEntry = new RoutedCommand("Reset preset entry", typeof(UIElement));

        /// <summary>
        /// Turn the active flag on or off for every entry.
        /// </summary>
        public static readonly RoutedCommand ActivateAll = new RoutedCommand("Activate all", typeof(UIElement));
        public static readonly RoutedCommand DeactivateAll = new RoutedCommand("Deactivate all", typeof(UIElement));

        /// <summary>
        /// Turn the active flag on or off for the selected entries only.
        /// </summary>
        public static readonly RoutedCommand ActivateSelected = new RoutedCommand("Activate selected", typeof(UIElement));
        public static readonly RoutedCommand DeactivateSelected = new RoutedCommand("Deactivate selected", typeof(UIElement));

        /// <summary>
        /// Reload, and choosing the folder used for downloads.
        /// </summary>
        public static readonly RoutedCommand Reload = new RoutedCommand("Reload", typeof(UIElement));
        public static readonly RoutedCommand SetDownloadFolder = new RoutedCommand("Set download folder", typeof(UIElement));
    }

    #endregion
}
