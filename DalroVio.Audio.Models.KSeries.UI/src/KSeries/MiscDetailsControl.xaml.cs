using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Logica di interazione per MiscDetailsControl.xaml
	/// </summary>
	public partial class MiscDetailsControl : UserControl
	{
		/// <summary>
		/// Holds only an empty grid declared in its markup and has no code-behind logic.
		/// </summary>
		public MiscDetailsControl()
		{
			InitializeComponent();
		}
	}
}
