using System.Windows.Controls;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Resources;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for OverviewControl.xaml
    /// </summary>
    public partial class OverviewControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OverviewControl"/> class.
        /// </summary>
        public OverviewControl()
        {
            // Builds the overview from its XAML; this class adds no logic of its own.
            InitializeComponent();
        }

        #endregion
    }
}
