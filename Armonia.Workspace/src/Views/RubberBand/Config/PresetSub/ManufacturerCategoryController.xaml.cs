/*
 * Preset-area WPF user control with no logic beyond its constructor, which calls
 * InitializeComponent to build the content declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.PresetSub;
using DalroVio.SpeakerPreset;

namespace Armonia.Workspace.Views.RubberBand.Config.PresetSub
{
    public partial class ManufacturerCategoryController : UserControl
    {
        public ManufacturerCategoryController()
        {
            InitializeComponent();
        }
    }
}
