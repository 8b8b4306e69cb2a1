/*
 * Code-behind for a Grid-derived XAML element; its constructor only loads the markup.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{
    using System.Windows.Controls;

    public partial class InputEqualizerControlsOverview : Grid
    {

        public InputEqualizerControlsOverview()
        {
            InitializeComponent();
        }
    }
}
