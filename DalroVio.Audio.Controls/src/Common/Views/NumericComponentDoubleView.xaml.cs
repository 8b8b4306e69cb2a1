/*
 * Code-behind for a user control whose only code loads its XAML markup through
 * InitializeComponent.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.ViewModels;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.Views
{
	/// <summary>
	/// Логика взаимодействия для NumericComponentDoubleView.xaml
	/// </summary>
	public partial class NumericComponentDoubleView : UserControl
	{
		public NumericComponentDoubleView()
		{
			InitializeComponent();
		}

	}
}
