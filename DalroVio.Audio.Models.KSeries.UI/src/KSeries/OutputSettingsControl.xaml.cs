
/*
 * Code-behind for the output settings view; its constructor only loads the XAML through
 * InitializeComponent.
 */
namespace DalroVio.Audio.Models.KSeries
{
    /// <summary>
    /// Interaction logic for OutputSettingsControl.xaml
    /// </summary>
    public partial class OutputSettingsControl
    {
        #region Constructors
        public OutputSettingsControl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
