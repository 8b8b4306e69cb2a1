/*
 * Code-behind for a channel overview tile. A double-click opens the details view for whatever the
 * tile is bound to: a KDSPChannel is shown through the amplifier of its module, and a DSP4 is
 * shown directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Common;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KDSPSeries;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for ChannelOverviewControl.xaml
    /// </summary>
    public partial class ChannelOverviewControl
    {
        public ChannelOverviewControl()
        {
            InitializeComponent();
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
            // A KDSPChannel context returns early so the DSP4 check is skipped. A data context of
            // any other type does nothing.
            var channel = DataContext as KDSPChannel;
            if (channel != null)
            {
                UICommands.ShowEntityDetails.Execute(channel.Module.Amplifier,
                                                     Application.Current.MainWindow);
                return;
            }

            var dsp = DataContext as DSP4;
            if (dsp != null)
            {
                UICommands.ShowEntityDetails.Execute(dsp, Application.Current.MainWindow);
            }
        }
    }
}
