/*
 * Code-behind for the support details form; its only handler limits a phone text box to digit key
 * presses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DalroVio.Entities;

namespace Armonia.UI.Views.ProjectProperties
{
    /// <summary>
    /// Interaction logic for SupportInfos.xaml
    /// </summary>
    public partial class SupportInfos
    {
        #region ========== Constructor ==========
        public SupportInfos()
        {
            InitializeComponent();
        }
        #endregion //Constructor

        #region ========== Events ==========

        private void PhoneTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only top-row and numeric-pad digits pass: Key.A falls outside both ranges and is
            // marked handled, so the text box never receives it, while Key.NumPad5 gets through.
            if ((e.Key > Key.D9 || e.Key < Key.D0) && (e.Key > Key.NumPad9 || e.Key < Key.NumPad0))
                e.Handled = true;
        }

        #endregion
    }
}
