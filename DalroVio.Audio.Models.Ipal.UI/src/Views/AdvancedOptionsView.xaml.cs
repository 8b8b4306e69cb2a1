/*
 * Declares the advanced options user control; its constructor is empty, and the code-behind adds
 * no properties, handlers or logic.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for AdvancedOptionsView.xaml
	/// </summary>
	public partial class AdvancedOptionsView : UserControl
	{
		public AdvancedOptionsView()
		{
		}
	}
}
