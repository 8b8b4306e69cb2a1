/*
 * Code-behind for the share-project view, which only loads its XAML layout.
 */
using Armonia.UI.ViewModels.ShareProject;
using DalroVio.Controls;
using DalroVio.Windows.Extensions;

namespace Armonia.UI.Views.ShareProject
{
	/// <summary>
	/// Interaction logic for ShareProjectView.xaml
	/// </summary>
	public partial class ShareProjectView
	{
		public ShareProjectView()
		{
			InitializeComponent();
		}
	}
}
