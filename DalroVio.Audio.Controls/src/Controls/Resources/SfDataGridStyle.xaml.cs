/*
 * Applies the Syncfusion visual style named "Blend" to any element that raises the Loaded event
 * handled here.
 */
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Windows.Shared;

namespace DalroVio.Audio.Controls.Resources
{
	public partial class SfDataGridStyle : ResourceDictionary
	{
		private void OnDateTimeEditLoaded(object sender, RoutedEventArgs e)
		{
			SkinStorage.SetVisualStyle(sender as DependencyObject, "Blend");
		}
	}
}
