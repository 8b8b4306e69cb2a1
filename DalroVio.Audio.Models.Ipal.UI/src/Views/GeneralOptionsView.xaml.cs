/*
 * Declares the general options user control; its constructor is empty, and the code-behind adds no
 * properties, handlers or logic.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for GeneralOptionsView.xaml
	/// </summary>
	public partial class GeneralOptionsView : UserControl
   {
		public GeneralOptionsView()
		{
		}
	}
}
