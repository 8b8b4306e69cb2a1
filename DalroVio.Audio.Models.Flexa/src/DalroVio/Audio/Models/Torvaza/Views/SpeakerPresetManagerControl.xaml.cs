/*
 * Code-behind for the speaker preset manager view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Torvaza.Views
{
    public partial class SpeakerPresetManagerControl : UserControl
    {
        public SpeakerPresetManagerControl()
        {
            InitializeComponent();
        }
    }
}
