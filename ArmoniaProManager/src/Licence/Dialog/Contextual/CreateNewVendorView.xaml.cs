/*
 * A WPF user control whose constructor only loads its markup-defined layout.
 */
using System.Windows.Controls;

namespace ArmoniaProManager.Licence.Dialog.Contextual
{
	public partial class CreateNewVendorView : UserControl
	{
		public CreateNewVendorView()
		{
			InitializeComponent();
		}
	}
}
