/*
 * Code-behind for the NotificationCenter user control. The constructor only loads the XAML-defined
 * content through InitializeComponent and adds no further logic.
 */
using System.Windows.Controls;

namespace Armonia.UI.Views.Notifications
{
    /// <summary>
    /// Logica di interazione per NotificationCenter.xaml
    /// </summary>
    public partial class NotificationCenter : UserControl
    {
        #region Constructor

        public NotificationCenter()
        {
            InitializeComponent();
        }

        #endregion Constructor
    }
}
