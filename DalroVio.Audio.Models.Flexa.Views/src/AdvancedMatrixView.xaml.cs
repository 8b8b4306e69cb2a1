/*
 * Code-behind for the advanced matrix view; the constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using WPFUIElement = System.Windows.UIElement;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>Interaction logic for AdvancedMatrixView.xaml</summary>
    public partial class AdvancedMatrixView
    {
        #region Construction...
        public AdvancedMatrixView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
