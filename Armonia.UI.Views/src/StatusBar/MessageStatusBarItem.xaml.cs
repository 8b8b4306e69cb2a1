using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// Interaction logic for MessageStatusBarItem.xaml
    /// </summary>
    public partial class MessageStatusBarItem : Grid
    {
        /// <summary>
        /// Base class must stay Grid, matching the root element in the XAML.
        /// </summary>
        public MessageStatusBarItem()
        {
            InitializeComponent();
        }
    }
}
