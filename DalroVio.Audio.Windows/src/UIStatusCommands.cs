/*
 * Declares four routed commands, for copying, pasting, importing and exporting status, all owned
 * by FrameworkElement so that command bindings on any element can handle them.
 */
using System.Windows.Input;

namespace DalroVio.Audio.Windows
{
	public static class UIStatusCommands
	{
		public static readonly RoutedCommand CopyStatus = new RoutedCommand("CopyStatus", typeof(System.Windows.FrameworkElement));
		public static readonly RoutedCommand PasteStatus = new RoutedCommand("PasteStatus", typeof(System.Windows.FrameworkElement));
		public static readonly RoutedCommand ImportStatus = new RoutedCommand("ImportStatus", typeof(System.Windows.FrameworkElement));
		public static readonly RoutedCommand ExportStatus = new RoutedCommand("ExportStatus", typeof(System.Windows.FrameworkElement));
	}
}
