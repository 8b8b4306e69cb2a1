using System.Windows.Controls;
using Armonia.Workspace.ViewModels.Device.DevicesConnected;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub;
using Armonia.Workspace.Views.RubberBand.Config.PresetSub;
using DalroVio.Audio.Models;
using DalroVio.Controls;
using DalroVio.DataTypes.Entities.Protocols;

namespace Armonia.Workspace.Views.RubberBand.Config
{
    public partial class Routing : UserControl
    {
        /// <summary>
        /// Creates the mono, stereo and multichannel blocks declared in Routing.xaml. This file
        /// holds no routing logic.
        /// </summary>
        public Routing()
        {
            InitializeComponent();
        }
    }
}
