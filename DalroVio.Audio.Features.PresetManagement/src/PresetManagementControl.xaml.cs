using System.Windows.Controls;

namespace DalroVio.Audio.Features.PresetManagement
{
    /// <summary>
    /// The preset management tab: shows the template of the feature's device.
    /// </summary>
    public partial class PresetManagementControl : UserControl
    {
        public PresetManagementControl()
        {
            InitializeComponent();
        }
    }
}
