/*
 * Code-behind for a user control whose only job is to load its XAML-defined layout, with no state
 * or logic of its own.
 */
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using DalroVio.Audio.Models.Windows;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Логика взаимодействия для KaesopDetailsControl.xaml
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Auto generated")]
	public partial class KaesopDetailsControl : UserControl
	{
		public KaesopDetailsControl()
		{
			// Builds the layout and named elements from the markup, so any later code that uses
			// them must come after this call.
			InitializeComponent();
		}
	}
}
