/*
 * Declares shared RoutedCommand instances for the preset manager UI: play, retry, pause and stop
 * in single, all and selected forms, plus import, export, reset, activate, deactivate, reload and
 * download-folder commands. Each carries only a display name and UIElement as owner type; what it
 * does comes from whichever CommandBinding handles it, matched by object identity.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;

namespace DalroVio.Audio.Features.PresetManager
{
    /// <summary>
    /// Fields are static readonly, so one instance per command exists for the whole process and
    /// every binding refers to the same object.
    /// </summary>
    public static class UICommands
    {
        // Custom UI commands used by the DalroVio.Audio.Features.PresetManager feature

        public static readonly RoutedCommand Play = new RoutedCommand("Play", typeof(UIElement));
        /// <summary>
        /// The all and selected variants are separate commands, so a binding for Play does not
        /// catch PlayAll or PlaySelected.
        /// </summary>
        public static readonly RoutedCommand PlayAll = new RoutedCommand("Play all", typeof(UIElement));
        public static readonly RoutedCommand PlaySelected = new RoutedCommand("Play selected", typeof(UIElement));

        public static readonly RoutedCommand Retry = new RoutedCommand("Retry", typeof(UIElement));
        public static readonly RoutedCommand RetryAll = new RoutedCommand("Retry all", typeof(UIElement));
        public static readonly RoutedCommand RetrySelected = new RoutedCommand("Retry selected", typeof(UIElement));

        public static readonly RoutedCommand Pause = new RoutedCommand("Pause", typeof(UIElement));
        public static readonly RoutedCommand PauseAll = new RoutedCommand("Pause all", typeof(UIElement));
        public static readonly RoutedCommand PauseSelected = new RoutedCommand("Pause selected", typeof(UIElement));

        public static readonly RoutedCommand Stop = new RoutedCommand("Stop", typeof(UIElement));
        public static readonly RoutedCommand StopAll = new RoutedCommand("Stop all", typeof(UIElement));
        public static readonly RoutedCommand StopSelected = new RoutedCommand("Stop selected", typeof(UIElement));

        /// <summary>
        /// List and single-preset forms of import, export and reset are separate commands too.
        /// </summary>
        public static readonly RoutedCommand ImportList = new RoutedCommand("Import list", typeof(UIElement));
        public static readonly RoutedCommand ImportPreset = new RoutedCommand("Import preset", typeof(UIElement));

        public static readonly RoutedCommand ExportList = new RoutedCommand("Export list", typeof(UIElement));
        public static readonly RoutedCommand ExportPreset = new RoutedCommand("Export preset", typeof(UIElement));

        public static readonly RoutedCommand ResetList = new RoutedCommand("Reset list", typeof(UIElement));
        public static readonly RoutedCommand ResetPresetEntry = new RoutedCommand("Reset preset entry", typeof(UIElement));

        /// <summary>
        /// Activate and deactivate come only in all and selected pairs; no single-item form is
        /// declared.
        /// </summary>
        public static readonly RoutedCommand ActivateAll = new RoutedCommand("Activate all", typeof(UIElement));
        public static readonly RoutedCommand DeactivateAll = new RoutedCommand("Deactivate all", typeof(UIElement));

        public static readonly RoutedCommand ActivateSelected = new RoutedCommand("Activate selected", typeof(UIElement));
        public static readonly RoutedCommand DeactivateSelected = new RoutedCommand("Deactivate selected", typeof(UIElement));

        public static readonly RoutedCommand Reload = new RoutedCommand("Reload", typeof(UIElement));

        public static readonly RoutedCommand SetDownloadFolder = new RoutedCommand("Set download folder", typeof(UIElement));
    }
}
