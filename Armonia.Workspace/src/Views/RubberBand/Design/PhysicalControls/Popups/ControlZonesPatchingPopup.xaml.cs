/*
 * Code-behind for a user control whose constructor only loads the layout defined in its markup.
 */
using DalroVio.Controls;
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups
{
    public partial class ControlZonesPatchingPopup : UserControl
    {
        // Constructor

        public ControlZonesPatchingPopup()
        {
            InitializeComponent();
        }
    }
}
