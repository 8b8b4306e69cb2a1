using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.QSeries
{
    /// <summary>
    /// Logica di interazione per OverviewControl.xaml
    /// </summary>
    public partial class OverviewControl : UserControl
    {
        #region Ctor

        /// <summary>
        /// The markup declares no children, so the control shows only its empty root.
        /// </summary>
        public OverviewControl()
        {
            InitializeComponent();
        }

        #endregion
    }
}
