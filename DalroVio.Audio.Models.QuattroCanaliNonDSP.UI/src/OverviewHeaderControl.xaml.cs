using System.Windows.Controls;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for OverviewHeaderControl.xaml
    /// </summary>
    public partial class OverviewHeaderControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewHeaderControl"/> class.
        /// </summary>
        public OverviewHeaderControl()
        {
            // Loads the header markup from XAML; all content comes from markup and bindings.
            InitializeComponent();
        }

        #endregion
    }
}
