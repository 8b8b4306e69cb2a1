using System.Windows;
using System.Windows.Input;

namespace Armonia.Workspace.Common
{
    /// <summary>
    /// Contiene i comandi di default WPF.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Imposta lo strumento attivo.
        /// </summary>
        public static readonly RoutedCommand SetActiveTool = new("Set active tool", typeof(UIElement));
        
        /// <summary>
        /// Incrementa lo zoom attuale.
        /// </summary>
        public static readonly RoutedCommand ZoomIn = new("ZoomIn", typeof(UIElement));
        
        /// <summary>
        /// Decrementa lo zoom attuale.
        /// </summary>
        public static readonly RoutedCommand ZoomOut = new("ZoomOut", typeof(UIElement));
        
        /// <summary>
        /// Avvia il trasferimento di un oggetto da un punto all'altro.
        /// </summary>
        public static readonly RoutedCommand DragDrop = new("DragDrop", typeof(UIElement));
    }
}
