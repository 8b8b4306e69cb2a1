using DalroVio.Audio.Common.Components;
using System.Windows.Controls;

namespace DalroVio.Audio.Common.Views
{
	/// <summary>
	/// Логика взаимодействия для OnOffView.xaml
	/// </summary>
	public partial class OnOffView : UserControl
	{
		/// <summary>
		/// The toggle button is declared in the XAML; nothing else is set up here.
		/// </summary>
		public OnOffView()
		{
			InitializeComponent();
		}
	}
}
