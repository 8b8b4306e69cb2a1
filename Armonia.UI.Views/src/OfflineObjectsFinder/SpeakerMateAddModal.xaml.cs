/*
 * Code-behind for an InteractionWindow whose constructor loads its XAML-defined layout through
 * InitializeComponent.
 */
using DalroVio.Controls;

namespace Armonia.UI.Views.OfflineObjectsFinder
{
    public partial class SpeakerMateAddModal : InteractionWindow
    {
        public SpeakerMateAddModal()
        {
            InitializeComponent();
        }
    }
}
