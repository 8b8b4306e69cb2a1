using System.Windows;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.MVVM.Windows.Extensions
{
	public static class IWindowManagerExExtensions
	{
		/// <summary>
		/// A message box with no owner view model, called with the names of the WPF message box's
		/// arguments (text, caption, button, image, default result); returns the user's answer.
		/// </summary>
		public static MessageBoxResult ShowMessageBox(this IWindowManagerEx windowManager, string text, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
		{
			return windowManager.ShowMessageBox(null, text, caption, button, image, defaultResult, (object)null);
		}
	}
}
