/*
 * Code-behind that only loads the control's XAML through InitializeComponent, so all content and
 * bindings come from that markup.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.KDSPSeries.Equalizers;
using DalroVio.Audio.Models.KDSPSeries;
using DalroVio.Controls;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Groups
{
	public partial class InputEqualizerDelayControl : UserControl
	{
		public InputEqualizerDelayControl()
			: base()
		{
			InitializeComponent();
		}
	}

}
