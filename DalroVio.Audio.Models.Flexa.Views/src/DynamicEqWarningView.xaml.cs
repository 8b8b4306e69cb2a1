/*
 * Code-behind for the dynamic EQ warning window, which is a Window rather than a control; the
 * constructor only loads its XAML content.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Controls;
using DalroVio.Windows;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    public partial class DynamicEqWarningView : Window
    {
        #region Construction...
        public DynamicEqWarningView()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
