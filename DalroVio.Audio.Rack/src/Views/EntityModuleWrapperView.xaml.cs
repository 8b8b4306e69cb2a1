using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Rack.Views
{
	/// <summary>
	/// Interaction logic for EntityModuleWrapperView.xaml
	/// </summary>
	public partial class EntityModuleWrapperView : UserControl
	{
		/// <summary>
		/// Loads the markup-defined content; without InitializeComponent the view shows nothing.
		/// </summary>
		public EntityModuleWrapperView()
		{
			InitializeComponent();
		}
	}
}
