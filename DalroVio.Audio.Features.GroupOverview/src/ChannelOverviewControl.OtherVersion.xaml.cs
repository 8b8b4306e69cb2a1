/*
 * Code-behind for a channel tile. A double-click opens the details view for the hardware behind
 * the bound channel.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KDSPSeries;
using Armonia.Common;
using System.Windows.Input;

namespace DalroVio.Audio.Features.GroupOverview
{
	/// <summary>
	/// Interaction logic for ChannelOverviewControl.xaml
	/// </summary>
	public partial class ChannelOverviewControl : UserControl
	{
		public ChannelOverviewControl()
		{
			InitializeComponent();
		}

        /// <summary>
        /// A KDSPChannel opens its module's amplifier and a DSP4 opens itself, both through
        /// ShowEntityDetails with the main window as the target; any other DataContext does
        /// nothing.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            KDSPChannel channel = DataContext as KDSPChannel;
            if (channel != null)
            {
                UICommands.ShowEntityDetails.Execute(channel.Module.Amplifier, System.Windows.Application.Current.MainWindow);
                return;
            }

            DSP4 channel4 = DataContext as DSP4;
            if (channel4 != null)
            {
                UICommands.ShowEntityDetails.Execute(channel4, System.Windows.Application.Current.MainWindow);
                return;
            }
        }
	}
}
