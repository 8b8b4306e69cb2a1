/*
 * Code-behind for a user control built entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// Interaction logic for SpeakerMateRefreshStatusBarItem.xaml
    /// </summary>
    public partial class SpeakerMateRefreshStatusBarItem : UserControl
    {
        public SpeakerMateRefreshStatusBarItem()
        {
            // Loads the content defined in the markup.
            InitializeComponent();
        }
    }
}
