/*
 * Code-behind for a UserControl whose constructor loads the XAML-defined markup of this option
 * item.
 */
using System.Windows.Controls;
using Armonia.UI.ViewModels.Options;

namespace Armonia.UI.Views.Options
{
    public partial class SpeakerMateOptionItem : UserControl
    {
        public SpeakerMateOptionItem()
        {
            InitializeComponent();
        }
    }
}
