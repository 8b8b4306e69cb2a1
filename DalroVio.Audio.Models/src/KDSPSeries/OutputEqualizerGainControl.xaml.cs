/*
 * Code-behind for a control whose layout comes from XAML; the constructor only builds the element
 * tree from that markup through InitializeComponent.
 */
using DalroVio.Audio.Components.Details;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using System.Windows;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for OutputEqualizerGainControl.xaml
	/// </summary>
	public partial class OutputEqualizerGainControl
	{
		public OutputEqualizerGainControl()
		{
			this.InitializeComponent();
		}
	}
}
