using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.InputMatrix
{
    /// <summary>
    /// Logica di interazione per Overview.xaml
    /// </summary>
    public partial class Overview : Grid
    {
        #region ctor

        /// <summary>
        /// No handlers; all content comes from the markup.
        /// </summary>
        public Overview()
        {
            InitializeComponent();
        }

        #endregion ctor
    }
}
