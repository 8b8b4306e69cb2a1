/*
 * Code-behind for the Notification user control. The constructor only loads the XAML-defined
 * content through InitializeComponent and adds no further logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Notifications
{
    /// <summary>
    /// Logica di interazione per Notification.xaml
    /// </summary>
    public partial class Notification : UserControl
    {
        #region Constructor

        public Notification()
        {
            InitializeComponent();
        }

        #endregion Constructor
    }
}
