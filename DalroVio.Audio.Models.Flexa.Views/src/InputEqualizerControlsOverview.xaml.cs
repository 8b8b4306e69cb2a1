/*
 * Code-behind for a Grid-derived XAML control; its constructor only loads the markup and keeps no
 * state.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InputEqualizerControls.Overview.xaml
    /// </summary>
    public partial class InputEqualizerControlsOverview : Grid
    {
        #region Constructors

        public InputEqualizerControlsOverview()
        {
            InitializeComponent();
        }

        #endregion
    }
}
