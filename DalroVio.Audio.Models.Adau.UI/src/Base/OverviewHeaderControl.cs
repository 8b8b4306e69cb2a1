/*
 * Code-behind that only loads the XAML-defined overview header view.
 */
namespace DalroVio.Audio.Models.Adau.UI.Base
{
	public partial class OverviewHeaderControl
	{
		/// <inheritdoc />
		public OverviewHeaderControl()
		{
			this.InitializeComponent();
		}
	}
}
