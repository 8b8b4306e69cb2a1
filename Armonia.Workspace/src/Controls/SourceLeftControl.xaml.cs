/*
 * Code-behind that only loads the control's XAML-defined content.
 */
namespace Armonia.Workspace.Controls
{
	public partial class SourceLeftControl
	{
		public SourceLeftControl()
		{
			InitializeComponent();
		}
	}
}
