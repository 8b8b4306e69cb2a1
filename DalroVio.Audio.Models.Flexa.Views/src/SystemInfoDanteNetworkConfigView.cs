/*
 * WPF window code-behind with no logic in this part; its content and bindings come from the paired
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Views
{
	/// <summary>
	/// Interaction logic for SystemInfoDanteNetworkConfigView.xaml
	/// </summary>
	public partial class SystemInfoDanteNetworkConfigView : Window
	{
		public SystemInfoDanteNetworkConfigView()
		{
			// Builds the elements declared in the XAML for this window.
			this.InitializeComponent();
		}
	}
}
