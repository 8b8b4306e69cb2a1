using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Decorators;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI
{
    /// <summary>
    /// Interaction logic for GeneralDetailsControl.xaml
    /// </summary>
    public partial class GeneralDetailsControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralDetailsControl"/> class.
        /// </summary>
        public GeneralDetailsControl()
        {
            // Builds the visual tree from the XAML, so all content of this view comes from markup
            // and bindings.
            InitializeComponent();
        }

        #endregion
    }
}
