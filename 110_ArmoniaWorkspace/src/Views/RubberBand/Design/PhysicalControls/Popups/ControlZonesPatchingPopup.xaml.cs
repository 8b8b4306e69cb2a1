using DalroVio.Controls;
using Armonia.UI.ViewModels.Shared.Controls;
using Armonia.UI.ViewModels.Workspace.Design.PhysicalControls;
using Armonia.Workspace.Common.RubberBand.Design.Controls;
using Armonia.Workspace.Common.RubberBand.Design.PhysicalControls;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups
{
    public partial class ControlZonesPatchingPopup : UserControl
    {
        // Constructor

        public ControlZonesPatchingPopup()
        {
            // Loads the XAML; until this runs, SearchBoxView and ZonesList are null and nothing is
            // displayed.
            InitializeComponent();
        }
    }
}
