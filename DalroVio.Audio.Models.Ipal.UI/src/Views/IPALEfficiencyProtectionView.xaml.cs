/*
 * Declares the efficiency protection user control; its constructor is empty, and the code-behind
 * adds no properties, handlers or logic of its own.
 */
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IPALEfficiencyProtectionView.xaml
	/// </summary>
	public partial class IPALEfficiencyProtectionView : UserControl
   {
		public IPALEfficiencyProtectionView()
		{
		}
	}
}
