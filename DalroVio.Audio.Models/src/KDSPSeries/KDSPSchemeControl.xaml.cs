/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * XAML-defined content; the class adds no other behavior.
 */
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Windows;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Operations.KAESOP;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for KDSPSchemeControl.xaml
	/// </summary>
	public partial class KDSPSchemeControl : UserControl
	{
		public KDSPSchemeControl()
		{
			this.InitializeComponent();
		}
	}
}
