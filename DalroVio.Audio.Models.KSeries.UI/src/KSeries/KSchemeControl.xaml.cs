using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Logica di interazione per KSchemeControl.xaml
	/// </summary>
	public partial class KSchemeControl : UserControl
	{
		/// <summary>
		/// Holds only the scheme buttons declared in its markup and has no code-behind logic.
		/// </summary>
		public KSchemeControl()
		{
			InitializeComponent();
		}
	}
}
