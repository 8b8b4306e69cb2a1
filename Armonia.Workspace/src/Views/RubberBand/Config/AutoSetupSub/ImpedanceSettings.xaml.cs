/*
 * Code-behind whose only work is the constructor's InitializeComponent call, which builds the
 * control from its XAML definition.
 */
using Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub;
using DalroVio.SpeakerPreset;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub
{
    public partial class ImpedanceSettings : UserControl
    {
        public ImpedanceSettings()
        {
            InitializeComponent();
        }
    }
}
