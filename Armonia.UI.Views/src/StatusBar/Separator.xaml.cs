using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    /// <summary>
    /// Interaction logic for Separator.xaml
    /// </summary>
    public partial class Separator : System.Windows.Controls.Separator
    {
        /// <summary>
        /// WPF base is fully qualified because this class reuses the name Separator.
        /// </summary>
        public Separator()
        {
            InitializeComponent();
        }
    }
}
