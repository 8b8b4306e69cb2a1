using System.Windows.Controls;
using DalroVio.Windows;
using DalroVio;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for UserControlTemp.xaml
    /// </summary>
    public partial class UserControlTemp : UserControl {
        #region Constructors

        /// <summary>
        /// Initialize a new instance of the <see cref="UserControlTemp"/> class.
        /// </summary>
        public UserControlTemp() {
            // Loads the XAML and assigns BgAlert, BgSelected, BgBorder and index. These fields
            // stay null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
