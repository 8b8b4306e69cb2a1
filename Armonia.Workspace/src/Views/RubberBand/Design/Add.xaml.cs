using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design
{
	/// <summary>
	/// Logica di interazione per Add.xaml
	/// </summary>
	public partial class Add : UserControl
	{
		/// <summary>
		/// No code-behind logic; the panel comes entirely from its XAML.
		/// </summary>
		public Add()
		{
			InitializeComponent();
		}
	}
}
