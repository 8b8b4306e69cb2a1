/*
 * Code-behind for the general system-info view; its constructor only loads the XAML-defined
 * component tree through InitializeComponent.
 */
namespace DalroVio.Audio.Models.Flexa.Views
{

    /// <summary>
    /// Interaction logic for SystemInfoGeneralView.xaml
    /// </summary>
    public partial class SystemInfoGeneralView
    {

        #region Public Constructors

        public SystemInfoGeneralView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors

    }

}
