/*
 * Code-behind for a plain WPF user control that only builds its XAML-defined content when
 * constructed.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls
{
    public partial class BaseHarmonicsGenControl : UserControl
    {
        #region [- Constructor/Destructor -]

        public BaseHarmonicsGenControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
